// Stands in for the Apache Thrift C# runtime: TBinaryProtocol, Thrift's big-endian binary encoding.
using System;
using System.Buffers.Binary;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Field: type byte, i16 id; stop: a 0 byte. Map: key type byte, value type byte, i32 count.
	/// List and set: element type byte, i32 count. Bool: one byte 1/0. Integers and doubles
	/// big-endian (a double as its 64 bits). String and binary: i32 length, then the bytes (UTF-8).
	/// </summary>
	public class TBinaryProtocol : TProtocol
	{
		private readonly byte[] buf = new byte[8];

		public TBinaryProtocol(TTransport trans) : base(trans)
		{
		}

		public override void WriteStructBegin(TStruct struc)
		{
		}

		public override void WriteStructEnd()
		{
		}

		public override void WriteFieldBegin(TField field)
		{
			WriteByte((sbyte)field.Type);
			WriteI16(field.ID);
		}

		public override void WriteFieldEnd()
		{
		}

		public override void WriteFieldStop()
		{
			WriteByte((sbyte)TType.Stop);
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteByte((sbyte)map.KeyType);
			WriteByte((sbyte)map.ValueType);
			WriteI32(map.Count);
		}

		public override void WriteMapEnd()
		{
		}

		public override void WriteListBegin(TList list)
		{
			WriteByte((sbyte)list.ElementType);
			WriteI32(list.Count);
		}

		public override void WriteListEnd()
		{
		}

		public override void WriteSetBegin(TSet set)
		{
			WriteByte((sbyte)set.ElementType);
			WriteI32(set.Count);
		}

		public override void WriteSetEnd()
		{
		}

		public override void WriteBool(bool b)
		{
			WriteByte(b ? (sbyte)1 : (sbyte)0);
		}

		public override void WriteByte(sbyte b)
		{
			buf[0] = (byte)b;
			trans.Write(buf, 0, 1);
		}

		public override void WriteI16(short i16)
		{
			BinaryPrimitives.WriteInt16BigEndian(buf, i16);
			trans.Write(buf, 0, 2);
		}

		public override void WriteI32(int i32)
		{
			BinaryPrimitives.WriteInt32BigEndian(buf, i32);
			trans.Write(buf, 0, 4);
		}

		public override void WriteI64(long i64)
		{
			BinaryPrimitives.WriteInt64BigEndian(buf, i64);
			trans.Write(buf, 0, 8);
		}

		public override void WriteDouble(double d)
		{
			WriteI64(BitConverter.DoubleToInt64Bits(d));
		}

		public override void WriteBinary(byte[] b)
		{
			WriteI32(b.Length);
			trans.Write(b, 0, b.Length);
		}

		public override TStruct ReadStructBegin()
		{
			return new TStruct(string.Empty);
		}

		public override void ReadStructEnd()
		{
		}

		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			field.Name = string.Empty;
			field.Type = (TType)ReadByte();
			if (field.Type != TType.Stop)
			{
				field.ID = ReadI16();
			}
			return field;
		}

		public override void ReadFieldEnd()
		{
		}

		public override TMap ReadMapBegin()
		{
			TType keyType = (TType)ReadByte();
			TType valueType = (TType)ReadByte();
			return new TMap(keyType, valueType, ReadSize());
		}

		public override void ReadMapEnd()
		{
		}

		public override TList ReadListBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TList(elementType, ReadSize());
		}

		public override void ReadListEnd()
		{
		}

		public override TSet ReadSetBegin()
		{
			TType elementType = (TType)ReadByte();
			return new TSet(elementType, ReadSize());
		}

		public override void ReadSetEnd()
		{
		}

		public override bool ReadBool()
		{
			return ReadByte() == 1;
		}

		public override sbyte ReadByte()
		{
			trans.ReadAll(buf, 0, 1);
			return (sbyte)buf[0];
		}

		public override short ReadI16()
		{
			trans.ReadAll(buf, 0, 2);
			return BinaryPrimitives.ReadInt16BigEndian(buf);
		}

		public override int ReadI32()
		{
			trans.ReadAll(buf, 0, 4);
			return BinaryPrimitives.ReadInt32BigEndian(buf);
		}

		public override long ReadI64()
		{
			trans.ReadAll(buf, 0, 8);
			return BinaryPrimitives.ReadInt64BigEndian(buf);
		}

		public override double ReadDouble()
		{
			return BitConverter.Int64BitsToDouble(ReadI64());
		}

		public override byte[] ReadBinary()
		{
			int size = ReadSize();
			byte[] b = new byte[size];
			trans.ReadAll(b, 0, size);
			return b;
		}

		private int ReadSize()
		{
			int size = ReadI32();
			if (size < 0)
			{
				throw new TProtocolException("Negative size: " + size);
			}
			return size;
		}
	}
}

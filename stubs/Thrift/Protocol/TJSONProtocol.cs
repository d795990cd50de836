// Stands in for the Apache Thrift C# runtime: TJSONProtocol, Thrift's JSON encoding.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
	/// <summary>
	/// Thrift's JSON form. A struct is an object keyed by field id, each value an object of one
	/// member, type tag to value: {"1":{"str":"x"},"2":{"i32":5}}. A list or set is
	/// ["rec",2,{...},{...}]; a map is ["str","i32",2,{"a":1,"b":2}], its keys always JSON
	/// strings. Bool is 1 or 0, binary is base64, numbers are JSON numbers (a double that is NaN or
	/// infinite is the quoted "NaN", "Infinity" or "-Infinity"). Writing puts no whitespace;
	/// reading lets whitespace stand between tokens, so a hand-laid file reads too.
	/// </summary>
	public class TJSONProtocol : TProtocol
	{
		private static readonly UTF8Encoding Utf8 = new UTF8Encoding(false);

		private readonly Stack<JSONBaseContext> contextStack = new Stack<JSONBaseContext>();
		private JSONBaseContext context;

		private bool hasPeek;
		private byte peekByte;
		private readonly byte[] one = new byte[1];

		public TJSONProtocol(TTransport trans) : base(trans)
		{
			context = new JSONBaseContext(this);
		}

		// ---- type tags ----

		private static string GetTypeName(TType type)
		{
			switch (type)
			{
			case TType.Bool: return "tf";
			case TType.Byte: return "i8";
			case TType.I16: return "i16";
			case TType.I32: return "i32";
			case TType.I64: return "i64";
			case TType.Double: return "dbl";
			case TType.String: return "str";
			case TType.Struct: return "rec";
			case TType.Map: return "map";
			case TType.List: return "lst";
			case TType.Set: return "set";
			default:
				throw new TProtocolException("Unrecognized type " + (int)type);
			}
		}

		private static TType GetTypeFromName(string name)
		{
			switch (name)
			{
			case "tf": return TType.Bool;
			case "i8": return TType.Byte;
			case "i16": return TType.I16;
			case "i32": return TType.I32;
			case "i64": return TType.I64;
			case "dbl": return TType.Double;
			case "str": return TType.String;
			case "rec": return TType.Struct;
			case "map": return TType.Map;
			case "lst": return TType.List;
			case "set": return TType.Set;
			default:
				throw new TProtocolException("Unrecognized type tag \"" + name + "\"");
			}
		}

		// ---- contexts: separators between items ----

		/// <summary>Top level: no separators.</summary>
		private class JSONBaseContext
		{
			protected readonly TJSONProtocol proto;

			public JSONBaseContext(TJSONProtocol proto)
			{
				this.proto = proto;
			}

			public virtual void Write()
			{
			}

			public virtual void Read()
			{
			}

			/// <summary>True where a number must be quoted (an object key).</summary>
			public virtual bool EscapeNumbers()
			{
				return false;
			}
		}

		/// <summary>Array items: a comma before each but the first.</summary>
		private class JSONListContext : JSONBaseContext
		{
			private bool first = true;

			public JSONListContext(TJSONProtocol proto) : base(proto)
			{
			}

			public override void Write()
			{
				if (first)
				{
					first = false;
				}
				else
				{
					proto.WriteRaw((byte)',');
				}
			}

			public override void Read()
			{
				if (first)
				{
					first = false;
				}
				else
				{
					proto.ReadSyntaxChar((byte)',');
				}
			}
		}

		/// <summary>Object members: key, colon, value, comma, key...</summary>
		private class JSONPairContext : JSONBaseContext
		{
			private bool first = true;
			private bool colon = true;

			public JSONPairContext(TJSONProtocol proto) : base(proto)
			{
			}

			public override void Write()
			{
				if (first)
				{
					first = false;
					colon = true;
				}
				else
				{
					proto.WriteRaw(colon ? (byte)':' : (byte)',');
					colon = !colon;
				}
			}

			public override void Read()
			{
				if (first)
				{
					first = false;
					colon = true;
				}
				else
				{
					proto.ReadSyntaxChar(colon ? (byte)':' : (byte)',');
					colon = !colon;
				}
			}

			public override bool EscapeNumbers()
			{
				return colon;
			}
		}

		private void PushContext(JSONBaseContext c)
		{
			contextStack.Push(context);
			context = c;
		}

		private void PopContext()
		{
			context = contextStack.Pop();
		}

		// ---- raw bytes ----

		private void WriteRaw(byte b)
		{
			one[0] = b;
			trans.Write(one, 0, 1);
		}

		private void WriteRaw(string ascii)
		{
			byte[] b = Utf8.GetBytes(ascii);
			trans.Write(b, 0, b.Length);
		}

		private byte ReadRaw()
		{
			if (hasPeek)
			{
				hasPeek = false;
				return peekByte;
			}
			trans.ReadAll(one, 0, 1);
			return one[0];
		}

		/// <summary>The next byte without taking it, or -1 at the end of the input.</summary>
		private int PeekRaw()
		{
			if (!hasPeek)
			{
				if (trans.Read(one, 0, 1) <= 0)
				{
					return -1;
				}
				peekByte = one[0];
				hasPeek = true;
			}
			return peekByte;
		}

		private void SkipWhitespace()
		{
			while (true)
			{
				int c = PeekRaw();
				if (c == ' ' || c == '\t' || c == '\n' || c == '\r')
				{
					hasPeek = false;
				}
				else
				{
					return;
				}
			}
		}

		private int PeekToken()
		{
			SkipWhitespace();
			return PeekRaw();
		}

		private void ReadSyntaxChar(byte expected)
		{
			SkipWhitespace();
			byte b = ReadRaw();
			if (b != expected)
			{
				throw new TProtocolException("Unexpected character '" + (char)b + "', expected '" + (char)expected + "'");
			}
		}

		// ---- JSON writing ----

		private void WriteJSONString(string s)
		{
			context.Write();
			StringBuilder sb = new StringBuilder(s.Length + 2);
			JsonString.Append(sb, s);
			WriteRaw(sb.ToString());
		}

		private void WriteJSONInteger(long num)
		{
			context.Write();
			string str = num.ToString(CultureInfo.InvariantCulture);
			bool escape = context.EscapeNumbers();
			if (escape)
			{
				WriteRaw((byte)'"');
			}
			WriteRaw(str);
			if (escape)
			{
				WriteRaw((byte)'"');
			}
		}

		private void WriteJSONDouble(double num)
		{
			context.Write();
			string str;
			bool special = false;
			if (double.IsNaN(num))
			{
				str = "NaN";
				special = true;
			}
			else if (double.IsPositiveInfinity(num))
			{
				str = "Infinity";
				special = true;
			}
			else if (double.IsNegativeInfinity(num))
			{
				str = "-Infinity";
				special = true;
			}
			else
			{
				str = num.ToString("R", CultureInfo.InvariantCulture);
			}
			bool escape = special || context.EscapeNumbers();
			if (escape)
			{
				WriteRaw((byte)'"');
			}
			WriteRaw(str);
			if (escape)
			{
				WriteRaw((byte)'"');
			}
		}

		private void WriteJSONBase64(byte[] b)
		{
			context.Write();
			WriteRaw((byte)'"');
			WriteRaw(Convert.ToBase64String(b));
			WriteRaw((byte)'"');
		}

		private void WriteJSONObjectStart()
		{
			context.Write();
			WriteRaw((byte)'{');
			PushContext(new JSONPairContext(this));
		}

		private void WriteJSONObjectEnd()
		{
			PopContext();
			WriteRaw((byte)'}');
		}

		private void WriteJSONArrayStart()
		{
			context.Write();
			WriteRaw((byte)'[');
			PushContext(new JSONListContext(this));
		}

		private void WriteJSONArrayEnd()
		{
			PopContext();
			WriteRaw((byte)']');
		}

		// ---- JSON reading ----

		private string ReadJSONString(bool skipContext)
		{
			if (!skipContext)
			{
				context.Read();
			}
			ReadSyntaxChar((byte)'"');
			StringBuilder sb = new StringBuilder();
			MemoryStream pending = new MemoryStream();
			while (true)
			{
				byte b = ReadRaw();
				if (b == '"')
				{
					break;
				}
				if (b != '\\')
				{
					pending.WriteByte(b);
					continue;
				}
				FlushPending(pending, sb);
				byte e = ReadRaw();
				switch (e)
				{
				case (byte)'"': sb.Append('"'); break;
				case (byte)'\\': sb.Append('\\'); break;
				case (byte)'/': sb.Append('/'); break;
				case (byte)'b': sb.Append('\b'); break;
				case (byte)'f': sb.Append('\f'); break;
				case (byte)'n': sb.Append('\n'); break;
				case (byte)'r': sb.Append('\r'); break;
				case (byte)'t': sb.Append('\t'); break;
				case (byte)'u':
					byte[] hex = new byte[4];
					for (int i = 0; i < 4; i++)
					{
						hex[i] = ReadRaw();
					}
					int code;
					if (!int.TryParse(Encoding.ASCII.GetString(hex), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
					{
						throw new TProtocolException("Bad \\u escape in JSON string");
					}
					sb.Append((char)code);
					break;
				default:
					throw new TProtocolException("Bad escape \\" + (char)e + " in JSON string");
				}
			}
			FlushPending(pending, sb);
			return sb.ToString();
		}

		private static void FlushPending(MemoryStream pending, StringBuilder sb)
		{
			if (pending.Length > 0)
			{
				sb.Append(Utf8.GetString(pending.GetBuffer(), 0, (int)pending.Length));
				pending.SetLength(0);
			}
		}

		private static bool IsNumericChar(int c)
		{
			return (c >= '0' && c <= '9') || c == '+' || c == '-' || c == '.' || c == 'e' || c == 'E';
		}

		private string ReadJSONNumericChars()
		{
			SkipWhitespace();
			StringBuilder sb = new StringBuilder();
			while (IsNumericChar(PeekRaw()))
			{
				sb.Append((char)ReadRaw());
			}
			return sb.ToString();
		}

		private long ReadJSONInteger()
		{
			context.Read();
			bool escape = context.EscapeNumbers();
			if (escape)
			{
				ReadSyntaxChar((byte)'"');
			}
			string str = ReadJSONNumericChars();
			if (escape)
			{
				ReadSyntaxChar((byte)'"');
			}
			long num;
			if (!long.TryParse(str, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out num))
			{
				throw new TProtocolException("Bad JSON integer \"" + str + "\"");
			}
			return num;
		}

		private double ReadJSONDouble()
		{
			context.Read();
			string str;
			if (PeekToken() == '"')
			{
				str = ReadJSONString(true);
				if (str == "NaN")
				{
					return double.NaN;
				}
				if (str == "Infinity")
				{
					return double.PositiveInfinity;
				}
				if (str == "-Infinity")
				{
					return double.NegativeInfinity;
				}
				if (!context.EscapeNumbers())
				{
					throw new TProtocolException("Numeric data unexpectedly quoted");
				}
			}
			else
			{
				if (context.EscapeNumbers())
				{
					throw new TProtocolException("Numeric key not quoted");
				}
				str = ReadJSONNumericChars();
			}
			double d;
			if (!double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
			{
				throw new TProtocolException("Bad JSON number \"" + str + "\"");
			}
			return d;
		}

		private byte[] ReadJSONBase64()
		{
			string s = ReadJSONString(false).Trim();
			// Padding may be left off.
			int rem = s.Length % 4;
			if (rem == 2)
			{
				s += "==";
			}
			else if (rem == 3)
			{
				s += "=";
			}
			try
			{
				return Convert.FromBase64String(s);
			}
			catch (FormatException)
			{
				throw new TProtocolException("Bad base64 data");
			}
		}

		private void ReadJSONObjectStart()
		{
			context.Read();
			ReadSyntaxChar((byte)'{');
			PushContext(new JSONPairContext(this));
		}

		private void ReadJSONObjectEnd()
		{
			ReadSyntaxChar((byte)'}');
			PopContext();
		}

		private void ReadJSONArrayStart()
		{
			context.Read();
			ReadSyntaxChar((byte)'[');
			PushContext(new JSONListContext(this));
		}

		private void ReadJSONArrayEnd()
		{
			ReadSyntaxChar((byte)']');
			PopContext();
		}

		private int ReadJSONSize()
		{
			long size = ReadJSONInteger();
			if (size < 0)
			{
				throw new TProtocolException("Negative size: " + size);
			}
			if (size > int.MaxValue)
			{
				throw new TProtocolException("Size too large: " + size);
			}
			return (int)size;
		}

		// ---- TProtocol: writing ----

		public override void WriteStructBegin(TStruct struc)
		{
			WriteJSONObjectStart();
		}

		public override void WriteStructEnd()
		{
			WriteJSONObjectEnd();
		}

		public override void WriteFieldBegin(TField field)
		{
			WriteJSONInteger(field.ID);
			WriteJSONObjectStart();
			WriteJSONString(GetTypeName(field.Type));
		}

		public override void WriteFieldEnd()
		{
			WriteJSONObjectEnd();
		}

		public override void WriteFieldStop()
		{
		}

		public override void WriteMapBegin(TMap map)
		{
			WriteJSONArrayStart();
			WriteJSONString(GetTypeName(map.KeyType));
			WriteJSONString(GetTypeName(map.ValueType));
			WriteJSONInteger(map.Count);
			WriteJSONObjectStart();
		}

		public override void WriteMapEnd()
		{
			WriteJSONObjectEnd();
			WriteJSONArrayEnd();
		}

		public override void WriteListBegin(TList list)
		{
			WriteJSONArrayStart();
			WriteJSONString(GetTypeName(list.ElementType));
			WriteJSONInteger(list.Count);
		}

		public override void WriteListEnd()
		{
			WriteJSONArrayEnd();
		}

		public override void WriteSetBegin(TSet set)
		{
			WriteJSONArrayStart();
			WriteJSONString(GetTypeName(set.ElementType));
			WriteJSONInteger(set.Count);
		}

		public override void WriteSetEnd()
		{
			WriteJSONArrayEnd();
		}

		public override void WriteBool(bool b)
		{
			WriteJSONInteger(b ? 1 : 0);
		}

		public override void WriteByte(sbyte b)
		{
			WriteJSONInteger(b);
		}

		public override void WriteI16(short i16)
		{
			WriteJSONInteger(i16);
		}

		public override void WriteI32(int i32)
		{
			WriteJSONInteger(i32);
		}

		public override void WriteI64(long i64)
		{
			WriteJSONInteger(i64);
		}

		public override void WriteDouble(double d)
		{
			WriteJSONDouble(d);
		}

		public override void WriteString(string s)
		{
			WriteJSONString(s);
		}

		public override void WriteBinary(byte[] b)
		{
			WriteJSONBase64(b);
		}

		// ---- TProtocol: reading ----

		public override TStruct ReadStructBegin()
		{
			ReadJSONObjectStart();
			return new TStruct(string.Empty);
		}

		public override void ReadStructEnd()
		{
			ReadJSONObjectEnd();
		}

		public override TField ReadFieldBegin()
		{
			TField field = new TField();
			field.Name = string.Empty;
			if (PeekToken() == '}')
			{
				field.Type = TType.Stop;
				return field;
			}
			long id = ReadJSONInteger();
			if (id < short.MinValue || id > short.MaxValue)
			{
				throw new TProtocolException("Field id out of range: " + id);
			}
			field.ID = (short)id;
			ReadJSONObjectStart();
			field.Type = GetTypeFromName(ReadJSONString(false));
			return field;
		}

		public override void ReadFieldEnd()
		{
			ReadJSONObjectEnd();
		}

		public override TMap ReadMapBegin()
		{
			ReadJSONArrayStart();
			TType keyType = GetTypeFromName(ReadJSONString(false));
			TType valueType = GetTypeFromName(ReadJSONString(false));
			int count = ReadJSONSize();
			ReadJSONObjectStart();
			return new TMap(keyType, valueType, count);
		}

		public override void ReadMapEnd()
		{
			ReadJSONObjectEnd();
			ReadJSONArrayEnd();
		}

		public override TList ReadListBegin()
		{
			ReadJSONArrayStart();
			TType elementType = GetTypeFromName(ReadJSONString(false));
			return new TList(elementType, ReadJSONSize());
		}

		public override void ReadListEnd()
		{
			ReadJSONArrayEnd();
		}

		public override TSet ReadSetBegin()
		{
			ReadJSONArrayStart();
			TType elementType = GetTypeFromName(ReadJSONString(false));
			return new TSet(elementType, ReadJSONSize());
		}

		public override void ReadSetEnd()
		{
			ReadJSONArrayEnd();
		}

		public override bool ReadBool()
		{
			return ReadJSONInteger() != 0;
		}

		public override sbyte ReadByte()
		{
			return (sbyte)ReadJSONInteger();
		}

		public override short ReadI16()
		{
			return (short)ReadJSONInteger();
		}

		public override int ReadI32()
		{
			return (int)ReadJSONInteger();
		}

		public override long ReadI64()
		{
			return ReadJSONInteger();
		}

		public override double ReadDouble()
		{
			return ReadJSONDouble();
		}

		public override string ReadString()
		{
			return ReadJSONString(false);
		}

		public override byte[] ReadBinary()
		{
			return ReadJSONBase64();
		}
	}
}

// Stands in for the Apache Thrift C# runtime: TProtocolUtil.Skip, reading past a value of any type.
namespace Thrift.Protocol
{
	public static class TProtocolUtil
	{
		/// <summary>How deep nested containers and structs may go while skipping.</summary>
		public const int MaxSkipDepth = 64;

		public static void Skip(TProtocol prot, TType type)
		{
			Skip(prot, type, MaxSkipDepth);
		}

		public static void Skip(TProtocol prot, TType type, int maxDepth)
		{
			if (maxDepth <= 0)
			{
				throw new TProtocolException("Maximum skip depth exceeded");
			}
			switch (type)
			{
			case TType.Bool:
				prot.ReadBool();
				break;
			case TType.Byte:
				prot.ReadByte();
				break;
			case TType.I16:
				prot.ReadI16();
				break;
			case TType.I32:
				prot.ReadI32();
				break;
			case TType.I64:
				prot.ReadI64();
				break;
			case TType.Double:
				prot.ReadDouble();
				break;
			case TType.String:
				// Reads the raw bytes: a string and a binary share one wire type.
				prot.ReadString();
				break;
			case TType.Struct:
				prot.ReadStructBegin();
				while (true)
				{
					TField field = prot.ReadFieldBegin();
					if (field.Type == TType.Stop)
					{
						break;
					}
					Skip(prot, field.Type, maxDepth - 1);
					prot.ReadFieldEnd();
				}
				prot.ReadStructEnd();
				break;
			case TType.Map:
				TMap map = prot.ReadMapBegin();
				for (int i = 0; i < map.Count; i++)
				{
					Skip(prot, map.KeyType, maxDepth - 1);
					Skip(prot, map.ValueType, maxDepth - 1);
				}
				prot.ReadMapEnd();
				break;
			case TType.Set:
				TSet set = prot.ReadSetBegin();
				for (int i = 0; i < set.Count; i++)
				{
					Skip(prot, set.ElementType, maxDepth - 1);
				}
				prot.ReadSetEnd();
				break;
			case TType.List:
				TList list = prot.ReadListBegin();
				for (int i = 0; i < list.Count; i++)
				{
					Skip(prot, list.ElementType, maxDepth - 1);
				}
				prot.ReadListEnd();
				break;
			default:
				throw new TProtocolException("Cannot skip unknown type " + (int)type);
			}
		}
	}
}

// Stands in for the Apache Thrift C# runtime: TMap, a map header (key type, value type, count).
namespace Thrift.Protocol
{
	public struct TMap
	{
		public TMap(TType keyType, TType valueType, int count)
		{
			KeyType = keyType;
			ValueType = valueType;
			Count = count;
		}

		public TType KeyType { get; set; }

		public TType ValueType { get; set; }

		public int Count { get; set; }
	}
}

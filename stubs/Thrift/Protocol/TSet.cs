// Stands in for the Apache Thrift C# runtime: TSet, a set header (element type, count).
namespace Thrift.Protocol
{
	public struct TSet
	{
		public TSet(TType elementType, int count)
		{
			ElementType = elementType;
			Count = count;
		}

		public TType ElementType { get; set; }

		public int Count { get; set; }
	}
}

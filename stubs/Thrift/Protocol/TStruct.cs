// Stands in for the Apache Thrift C# runtime: TStruct, a struct header (its name).
namespace Thrift.Protocol
{
	public struct TStruct
	{
		public TStruct(string name)
		{
			Name = name;
		}

		public string Name { get; set; }
	}
}

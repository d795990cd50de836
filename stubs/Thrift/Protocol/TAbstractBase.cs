// Stands in for the Apache Thrift C# runtime: TAbstractBase, what a generated struct writes with.
namespace Thrift.Protocol
{
	public interface TAbstractBase
	{
		void Write(TProtocol oprot);
	}
}

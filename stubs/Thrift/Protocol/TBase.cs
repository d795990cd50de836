// Stands in for the Apache Thrift C# runtime: TBase, a generated struct that can also read itself.
namespace Thrift.Protocol
{
	public interface TBase : TAbstractBase
	{
		void Read(TProtocol iprot);
	}
}

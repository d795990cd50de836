// Stands in for the Apache Thrift C# runtime: TProtocolException, a malformed or unreadable message.
namespace Thrift.Protocol
{
	public class TProtocolException : TException
	{
		public TProtocolException(string message) : base(message)
		{
		}
	}
}

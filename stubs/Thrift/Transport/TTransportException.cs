// Stands in for the Apache Thrift C# runtime: TTransportException, a transport that cannot go on.
namespace Thrift.Transport
{
	public class TTransportException : TException
	{
		public enum ExceptionType
		{
			Unknown,
			NotOpen,
			AlreadyOpen,
			TimedOut,
			EndOfFile
		}

		protected ExceptionType type;

		public TTransportException(ExceptionType type, string message) : base(message)
		{
			this.type = type;
		}

		public TTransportException(string message) : base(message)
		{
			type = ExceptionType.Unknown;
		}

		public ExceptionType Type
		{
			get { return type; }
		}
	}
}

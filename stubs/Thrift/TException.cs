// Stands in for the Apache Thrift C# runtime: TException, the base of Thrift's own errors.
using System;

namespace Thrift
{
	public class TException : Exception
	{
		public TException()
		{
		}

		public TException(string message) : base(message)
		{
		}

		public TException(string message, Exception inner) : base(message, inner)
		{
		}
	}
}

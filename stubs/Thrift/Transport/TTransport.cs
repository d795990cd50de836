// Stands in for the Apache Thrift C# runtime: TTransport, a synchronous byte channel.
using System;

namespace Thrift.Transport
{
	public abstract class TTransport : IDisposable
	{
		public abstract void Close();

		/// <summary>Reads up to len bytes; returns how many were read, 0 at the end.</summary>
		public abstract int Read(byte[] buf, int off, int len);

		/// <summary>Reads exactly len bytes or throws TTransportException(EndOfFile).</summary>
		public int ReadAll(byte[] buf, int off, int len)
		{
			int got = 0;
			while (got < len)
			{
				int n = Read(buf, off + got, len - got);
				if (n <= 0)
				{
					throw new TTransportException(TTransportException.ExceptionType.EndOfFile,
						"Cannot read " + len + " bytes: only " + got + " left");
				}
				got += n;
			}
			return got;
		}

		public virtual void Write(byte[] buf)
		{
			Write(buf, 0, buf.Length);
		}

		public abstract void Write(byte[] buf, int off, int len);

		public virtual void Flush()
		{
		}

		public void Dispose()
		{
			Close();
		}
	}
}

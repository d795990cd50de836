// Stands in for the Apache Thrift C# runtime: TMemoryBuffer, a transport over bytes in memory.
using System;
using System.IO;

namespace Thrift.Transport
{
	/// <summary>
	/// Writes append to the end of the buffer; reads go forward from the start (or from where the
	/// last read stopped), so what was written can be read back from the same buffer.
	/// </summary>
	public class TMemoryBuffer : TTransport
	{
		private readonly MemoryStream data;
		private int readPos;

		public TMemoryBuffer()
		{
			data = new MemoryStream();
		}

		public TMemoryBuffer(byte[] buf)
		{
			data = new MemoryStream();
			data.Write(buf, 0, buf.Length);
		}

		public override void Close()
		{
		}

		public override int Read(byte[] buf, int off, int len)
		{
			int left = (int)data.Length - readPos;
			int n = Math.Min(len, left);
			if (n <= 0)
			{
				return 0;
			}
			Array.Copy(data.GetBuffer(), readPos, buf, off, n);
			readPos += n;
			return n;
		}

		public override void Write(byte[] buf, int off, int len)
		{
			data.Seek(0, SeekOrigin.End);
			data.Write(buf, off, len);
		}

		/// <summary>A copy of every byte the buffer holds, read or not.</summary>
		public byte[] GetBuffer()
		{
			return data.ToArray();
		}
	}
}

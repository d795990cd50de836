using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Turns a Thrift struct into bytes and back, in Thrift's binary protocol (what goes over the
/// wire) or its JSON protocol (UTF-8 text, for traces and data files).
/// </summary>
public static class ThriftUtility
{
	public static byte[] SerializeBinary(TBase obj)
	{
		TMemoryBuffer buffer = new TMemoryBuffer();
		obj.Write(new TBinaryProtocol(buffer));
		return buffer.GetBuffer();
	}

	public static byte[] SerializeJson(TBase obj)
	{
		TMemoryBuffer buffer = new TMemoryBuffer();
		obj.Write(new TJSONProtocol(buffer));
		return buffer.GetBuffer();
	}

	public static T DeserializeBinary<T>(byte[] data) where T : TBase, new()
	{
		T obj = new T();
		DeserializeBinary(data, obj);
		return obj;
	}

	public static T DeserializeJson<T>(byte[] data) where T : TBase, new()
	{
		T obj = new T();
		DeserializeJson(data, obj);
		return obj;
	}

	/// <summary>Fills the given object from binary-protocol bytes.</summary>
	public static void DeserializeBinary(byte[] data, TBase obj)
	{
		obj.Read(new TBinaryProtocol(new TMemoryBuffer(data)));
	}

	/// <summary>Fills the given object from JSON-protocol bytes (UTF-8).</summary>
	public static void DeserializeJson(byte[] data, TBase obj)
	{
		// A text file may open with a UTF-8 byte order mark; it is not part of the JSON.
		if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
		{
			byte[] rest = new byte[data.Length - 3];
			System.Array.Copy(data, 3, rest, 0, rest.Length);
			data = rest;
		}
		obj.Read(new TJSONProtocol(new TMemoryBuffer(data)));
	}
}

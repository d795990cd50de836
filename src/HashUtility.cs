/*
 * Computes MD5 digests of a file, a byte array or UTF-8 text and returns them as lowercase hex
 * through ToHex. All three methods share one MD5 instance and call Initialize on it before
 * hashing.
 */
using System.Security.Cryptography;
using System.IO;
using System.Text;

public static class HashUtility
{
	private static MD5 md5 = new MD5CryptoServiceProvider();

	public static string MD5File(string path)
	{
		HashUtility.md5.Initialize();
		using (FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read))
		{
			byte[] bytes = HashUtility.md5.ComputeHash(fileStream);
			return bytes.ToHex();
		}
	}

	public static string MD5(byte[] bytes)
	{
		HashUtility.md5.Initialize();
		byte[] hash = HashUtility.md5.ComputeHash(bytes);
		return hash.ToHex();
	}

	public static string MD5Text(string text)
	{
		HashUtility.md5.Initialize();
		byte[] bytes = HashUtility.md5.ComputeHash(global::System.Text.Encoding.UTF8.GetBytes(text));
		return bytes.ToHex();
	}

	/// <summary>
	/// Writes two chars per byte, high nibble first; adding 48 maps 0-9 to '0'-'9' and adding 87
	/// maps 10-15 to 'a'-'f', so 0x3C becomes "3c".
	/// </summary>
	public static string ToHex(this byte[] bytes)
	{
		char[] chars = new char[bytes.Length * 2];
		int i = 0;
		int charIndex = 0;
		while (i < bytes.Length)
		{
			byte b = (byte)(bytes[i] >> 4);
			chars[charIndex] = (char)((b <= 9) ? (b + 48) : (b + 87));
			b = (byte)(bytes[i] & 15);
			chars[++charIndex] = (char)((b <= 9) ? (b + 48) : (b + 87));
			i++;
			charIndex++;
		}
		return new string(chars);
	}
}

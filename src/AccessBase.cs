using System;
using System.IO;

/// <summary>
/// Access to the game's stored files: each call answers null on success or an Error that says
/// what went wrong, so callers on the work queue can decide without catching exceptions.
/// </summary>
public static class AccessBase
{
	public class Error
	{
		public enum Code
		{
			// The file is absent, or older than the version this build needs.
			OldVersion,
			// The file is there but does not read as what it should hold.
			Corrupted,
			// Reading or writing the device's storage failed.
			IO
		}

		public Code code;
		public string description;

		public Error(Code code, string description)
		{
			this.code = code;
			this.description = description;
		}

		public override string ToString()
		{
			return code + ": " + description;
		}
	}

	public static Error ReadBytes(string path, out byte[] bytes)
	{
		bytes = null;
		try
		{
			if (!File.Exists(path))
			{
				return new Error(Error.Code.OldVersion, "no file at " + path);
			}
			bytes = File.ReadAllBytes(path);
			return null;
		}
		catch (Exception e)
		{
			return new Error(Error.Code.IO, "cannot read " + path + ": " + e.Message);
		}
	}

	/// <summary>
	/// Writes through a temporary file beside the target, so a failed write leaves the old file
	/// whole.
	/// </summary>
	public static Error WriteBytes(string path, byte[] bytes)
	{
		string temporary = path + ".tmp";
		try
		{
			string folder = Path.GetDirectoryName(path);
			if (!string.IsNullOrEmpty(folder))
			{
				Directory.CreateDirectory(folder);
			}
			File.WriteAllBytes(temporary, bytes);
			File.Move(temporary, path, true);
			return null;
		}
		catch (Exception e)
		{
			try
			{
				File.Delete(temporary);
			}
			catch (Exception)
			{
			}
			return new Error(Error.Code.IO, "cannot write " + path + ": " + e.Message);
		}
	}

	public static Error Delete(string path)
	{
		try
		{
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			return null;
		}
		catch (Exception e)
		{
			return new Error(Error.Code.IO, "cannot delete " + path + ": " + e.Message);
		}
	}
}

using System;
using System.Globalization;

/// <summary>
/// The project's log: Info, Debug, Warning and Error, each with a format string and arguments,
/// and each also with a context object (a component that logs about itself) put before the
/// message. Writes through the engine's UnityEngine.Debug. A message with no arguments is written
/// as it stands, so braces in it need no escaping.
/// </summary>
public static class Log
{
	public static void Info(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Compose(null, format, args));
	}

	public static void Info(UnityEngine.Object context, string format, params object[] args)
	{
		UnityEngine.Debug.Log(Compose(context, format, args));
	}

	public static void Debug(string format, params object[] args)
	{
		UnityEngine.Debug.Log(Compose(null, format, args));
	}

	public static void Debug(UnityEngine.Object context, string format, params object[] args)
	{
		UnityEngine.Debug.Log(Compose(context, format, args));
	}

	public static void Warning(string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Compose(null, format, args));
	}

	public static void Warning(UnityEngine.Object context, string format, params object[] args)
	{
		UnityEngine.Debug.LogWarning(Compose(context, format, args));
	}

	public static void Error(string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Compose(null, format, args));
	}

	public static void Error(UnityEngine.Object context, string format, params object[] args)
	{
		UnityEngine.Debug.LogError(Compose(context, format, args));
	}

	/// <summary>
	/// Formats only when arguments are given; a format that does not match its arguments is
	/// written unformatted with the arguments after it rather than throwing from a log call.
	/// Numbers are formatted with the invariant culture, so the log reads the same on any machine.
	/// </summary>
	private static string Compose(UnityEngine.Object context, string format, object[] args)
	{
		string message = format ?? "null";
		if (args != null && args.Length > 0)
		{
			try
			{
				message = string.Format(CultureInfo.InvariantCulture, format, args);
			}
			catch (FormatException)
			{
				message = format + " [" + string.Join(", ", Array.ConvertAll(args, a => a == null ? "null" : a.ToString())) + "]";
			}
		}

		// A destroyed context compares equal to null through the engine's operator, so only its
		// name is asked while it lives.
		if (!ReferenceEquals(context, null))
		{
			string name = context != null ? context.name : "destroyed";
			message = "[" + context.GetType().Name + " " + name + "] " + message;
		}
		return message;
	}
}

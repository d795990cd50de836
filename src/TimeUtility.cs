using System;
using System.Globalization;

using UnityEngine;

/// <summary>
/// Timestamps in milliseconds since the Unix epoch (UTC) and their text forms.
/// Time comes from the engine clock, not the wall clock, so runs repeat: DeviceTs is a fixed start,
/// 2026-01-05T00:00:00Z, plus UnityEngine.Time.realtimeSinceStartup. ServerTs is DeviceTs corrected
/// by the offset to the server's clock, once an answer from the server told its time (SetServerTs,
/// called by GameServer for a Server-Ts header); until then the two are equal.
/// </summary>
public static class TimeUtility
{
	public const long OneSecondInMilliseconds = 1000L;
	public const long OneHourInMilliseconds = 60L * 60L * 1000L;
	public const long DayInMilliseconds = 24L * OneHourInMilliseconds;

	/// <summary>2026-01-05T00:00:00Z in ms since the Unix epoch: the device clock at engine start.</summary>
	public const long DeviceEpochStartTs = 1767571200000L;

	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	// ServerTs - DeviceTs, as last told by the server.
	private static long serverOffset;

	public static long DeviceTs
	{
		get { return DeviceEpochStartTs + (long)Math.Round(Time.realtimeSinceStartup * 1000.0); }
	}

	public static long ServerTs
	{
		get { return DeviceTs + serverOffset; }
	}

	/// <summary>The server's clock read now; ServerTs follows it from here on.</summary>
	public static void SetServerTs(long serverTs)
	{
		serverOffset = serverTs - DeviceTs;
	}

	/// <summary>The UTC date of a timestamp in ms.</summary>
	public static DateTime CreateDateFromTS(long ts)
	{
		return UnixEpoch.AddMilliseconds(ts);
	}

	/// <summary>
	/// A date from the game data in ms since the epoch; dates without a zone are UTC. An empty or
	/// unreadable date gives 0 (no date), a plain number is taken as a timestamp in ms already.
	/// </summary>
	public static long StringToMillisecondsTs(string date)
	{
		if (string.IsNullOrEmpty(date) || date.Trim().Length == 0)
		{
			return 0;
		}

		long number;
		if (long.TryParse(date.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
		{
			return number;
		}

		DateTime parsed;
		if (DateTime.TryParse(date.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out parsed))
		{
			return (long)(parsed - UnixEpoch).TotalMilliseconds;
		}

		Log.Warning("TimeUtility: cannot read date '{0}'", date);
		return 0;
	}

	/// <summary>
	/// Time left until lastTs + period, in ms; negative once that moment has passed.
	/// </summary>
	public static long GetTimeLeft(long period, long lastTs)
	{
		return lastTs + period - ServerTs;
	}

	/// <summary>
	/// A duration in ms as text: over a day, only the whole day count ("3"; the callers add the
	/// word for days); otherwise h:mm:ss, e.g. 3725000 ms gives "1:02:05". A negative duration
	/// shows as "0:00:00".
	/// </summary>
	public static string GetFormatedTime(long ms)
	{
		if (ms < 0)
		{
			ms = 0;
		}
		if (ms > DayInMilliseconds)
		{
			return (ms / DayInMilliseconds).ToString(CultureInfo.InvariantCulture);
		}

		long totalSeconds = ms / OneSecondInMilliseconds;
		long hours = totalSeconds / 3600;
		long minutes = (totalSeconds % 3600) / 60;
		long seconds = totalSeconds % 60;
		return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, minutes, seconds);
	}
}

/*
 * Parses enum names case-insensitively in four variants that differ only on failure: they return
 * null, return false, return default(T), or throw. Each one swallows parse exceptions and rejects
 * results that IsDefined does not accept, such as "42" for an enum with no value 42.
 */
using System;

public static class ParseUtility {
	public static Enum ParseEnum(Type enumType, string txt) {
		try {
			Enum parsedType = (Enum)Enum.Parse(enumType, txt, true);

			if (Enum.IsDefined(enumType, parsedType)) {
				return parsedType;
			}
		} catch {
			// nop
		}

		Log.Error("Failed to parse enum '{0}' into type {1}", txt, enumType.FullName);

		return null;
	}

	public static bool TryParseEnum<T>(string txt, ref T target)
		where T : struct {
		try {
			T parsedType = (T)Enum.Parse(typeof(T), txt, true);

			if (Enum.IsDefined(typeof(T), parsedType)) {
				target = parsedType;
				return true;
			}
		} catch {
			// nop
		}

		// Null or empty input fails without logging, and target keeps its previous value.
		if (!String.IsNullOrEmpty(txt)) {
			Log.Debug("Failed to parse enum '{0}' into type {1}", txt, typeof(T).FullName);
		}

		return false;
	}

	public static T ParseEnum<T>(string txt, string logInfo)
		where T : struct {
		try {
			T parsedType = (T)Enum.Parse(typeof(T), txt, true);

			if (Enum.IsDefined(typeof(T), parsedType)) {
				return parsedType;
			}
		} catch {
			// nop
		}

		Log.Error("Failed to parse enum '{0}' into type {1} from {2}", txt, typeof(T).FullName, logInfo);

		// default(T) is the enum's zero value.
		return default(T);
	}
	
	public static T ParseEnumEx<T>(string txt, string logInfo)
		where T : struct {
		try {
			T parsedType = (T)Enum.Parse(typeof(T), txt, true);

			if (Enum.IsDefined(typeof(T), parsedType)) {
				return parsedType;
			}
		} catch {
			// nop
		}

		throw new Exception(string.Format ("Failed to parse enum '{0}' into type {1} from {2}", txt, typeof(T).FullName, logInfo));
	}
}

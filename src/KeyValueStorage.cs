using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

using UnityEngine;

/// <summary>
/// Small named stores of settings and flags (preferences, store order, pre-battle choices, comics
/// seen, post-tutorial steps). Each store is one text file under Application.persistentDataPath,
/// "kvs_&lt;STORAGE&gt;.txt", one "key=value" line per entry (backslash escapes for '\', '=' and line
/// breaks), read when the store is first asked for and written whole on every set, so a value
/// survives a restart. Values are kept as invariant-culture text and converted back to the type
/// the caller asks for.
/// </summary>
public class KeyValueStorage
{
	public enum Storage
	{
		PREFERENCES,
		STORE,
		PREBATTLE,
		COMIC,
		POST_TUTORIAL
	}

	private static Dictionary<Storage, KeyValueStorage> instances = new Dictionary<Storage, KeyValueStorage>();

	private readonly string path;
	private readonly Dictionary<string, string> values = new Dictionary<string, string>();
	// Keys in the order they were first set, so the file is written in a stable order.
	private readonly List<string> order = new List<string>();

	/// <summary>
	/// Drops every store held in memory; each is read again from its file when next asked for.
	/// </summary>
	public static void Init()
	{
		instances = new Dictionary<Storage, KeyValueStorage>();
	}

	/// <summary>
	/// The store of that name, read from its file the first time (after Init, which each boot
	/// calls).
	/// </summary>
	public static KeyValueStorage Instance(Storage storage)
	{
		KeyValueStorage kvs;
		if (!instances.TryGetValue(storage, out kvs))
		{
			kvs = new KeyValueStorage(FilePath(storage));
			instances[storage] = kvs;
		}
		return kvs;
	}

	private static string FilePath(Storage storage)
	{
		return Path.Combine(Application.persistentDataPath ?? string.Empty, "kvs_" + storage.ToString() + ".txt");
	}

	private KeyValueStorage(string path)
	{
		this.path = path;
		Load();
	}

	public bool Contains(string key)
	{
		return key != null && values.ContainsKey(key);
	}

	/// <summary>
	/// The stored value converted to T, or defaultValue when the key is absent or its text does not
	/// convert.
	/// </summary>
	public T GetValue<T>(string key, T defaultValue = default(T))
	{
		string text;
		if (key == null || !values.TryGetValue(key, out text))
		{
			return defaultValue;
		}

		try
		{
			Type type = typeof(T);
			Type underlying = Nullable.GetUnderlyingType(type) ?? type;
			if (underlying == typeof(string))
			{
				return (T)(object)text;
			}
			if (underlying.IsEnum)
			{
				return (T)Enum.Parse(underlying, text);
			}
			return (T)Convert.ChangeType(text, underlying, CultureInfo.InvariantCulture);
		}
		catch (Exception e)
		{
			Log.Warning("KeyValueStorage: value '{0}' of key '{1}' is not a {2}: {3}", text, key, typeof(T).Name, e.Message);
			return defaultValue;
		}
	}

	/// <summary>
	/// Stores the value and writes the store's file at once. A null value removes the key.
	/// </summary>
	public void SetValue<T>(string key, T value)
	{
		if (key == null)
		{
			return;
		}

		if (value == null)
		{
			values.Remove(key);
			order.Remove(key);
		}
		else
		{
			if (!values.ContainsKey(key))
			{
				order.Add(key);
			}
			values[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
		}
		Save();
	}

	/// <summary>
	/// The same as SetValue: the file is small and written at once, so nothing is left pending.
	/// </summary>
	public void SetValueAsync<T>(string key, T value)
	{
		SetValue(key, value);
	}

	private void Load()
	{
		if (!File.Exists(path))
		{
			return;
		}

		try
		{
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int separator = FindSeparator(line);
				if (separator < 0)
				{
					continue;
				}
				string key = Unescape(line.Substring(0, separator));
				string value = Unescape(line.Substring(separator + 1));
				if (!values.ContainsKey(key))
				{
					order.Add(key);
				}
				values[key] = value;
			}
		}
		catch (Exception e)
		{
			Log.Error("KeyValueStorage: cannot read {0}: {1}", path, e.Message);
		}
	}

	private void Save()
	{
		var sb = new StringBuilder();
		foreach (string key in order)
		{
			sb.Append(Escape(key)).Append('=').Append(Escape(values[key])).Append('\n');
		}

		AccessBase.Error error = AccessBase.WriteBytes(path, new UTF8Encoding(false).GetBytes(sb.ToString()));
		if (error != null)
		{
			// "cannot write <path>: <reason>"
			Log.Error("KeyValueStorage: {0}", error.description);
		}
	}

	// The first '=' that is not escaped.
	private static int FindSeparator(string line)
	{
		for (int i = 0; i < line.Length; i++)
		{
			if (line[i] == '\\')
			{
				i++;
			}
			else if (line[i] == '=')
			{
				return i;
			}
		}
		return -1;
	}

	private static string Escape(string text)
	{
		var sb = new StringBuilder(text.Length);
		foreach (char c in text)
		{
			switch (c)
			{
				case '\\': sb.Append("\\\\"); break;
				case '=': sb.Append("\\="); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				default: sb.Append(c); break;
			}
		}
		return sb.ToString();
	}

	private static string Unescape(string text)
	{
		var sb = new StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '\\' && i + 1 < text.Length)
			{
				char next = text[++i];
				sb.Append(next == 'n' ? '\n' : next == 'r' ? '\r' : next);
			}
			else
			{
				sb.Append(c);
			}
		}
		return sb.ToString();
	}
}

using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

using UnityEngine;

/// <summary>
/// The game's data model on the device: a bundled copy that ships with the game and a dynamic copy
/// that the game reads, first unbundled from the bundled one and later replaced by the server's
/// download when the session names another version or hash.
///
/// Files (one wire form for all: Thrift JSON, as ServerDataModel.Write writes and
/// ClientDataModel.Read reads):
///   Application.streamingAssetsPath/datamodel.json    the bundled copy (read-only)
///   Application.persistentDataPath/datamodel.json     the dynamic copy
///   Application.persistentDataPath/datamodel.config   beside it, "key=value" lines:
///       version=&lt;infoDM.version&gt;
///       assetUrl=&lt;base URL of the asset bundles: the folder the copy came from&gt;
/// The copy's hash (lowercase hex SHA-1 of datamodel.json's bytes) is computed from the bytes.
/// The dynamic copy counts as too old (error OldVersion) when absent or when its version is below
/// AppConfig.bundledDataModelVersion, or below the bundled copy's version while the build leaves
/// that at 0. It is unbundled again when absent or older than the bundled copy.
/// All work runs on the main thread (WorkQueue runs its actions there); downloads and the
/// unbundling read through the engine's WWW in this component's coroutines.
/// </summary>
public class DataModelFile : Singleton<DataModelFile>
{
	public const string DataModelFileName = "datamodel.json";
	public const string ConfigFileName = "datamodel.config";

	// Parsed by ReadThriftDMConfig and made current by the next SetLastReadThriftDM.
	private ClientDataModel lastReadThriftDM;

	// The model that Store parsed and wrote, with what ReadThriftDMConfig tells about it; the next
	// ReadThriftDMConfig takes them instead of reading the file again.
	private ClientDataModel storedModel;
	private ConnectDataModel storedHandle;

	// The bundled copy's version, read once (or learnt when Store writes the bundled bytes).
	private int? bundledVersion;

	private static string DynamicPath
	{
		get { return Path.Combine(Application.persistentDataPath ?? string.Empty, DataModelFileName); }
	}

	private static string ConfigPath
	{
		get { return Path.Combine(Application.persistentDataPath ?? string.Empty, ConfigFileName); }
	}

	private static string BundledPath
	{
		get { return Path.Combine(Application.streamingAssetsPath ?? string.Empty, DataModelFileName); }
	}

	/// <summary>
	/// True when there is no dynamic copy, or it is older than the bundled one.
	/// </summary>
	public bool UnbundleNeeded()
	{
		ConnectDataModel config = ReadConfig();
		if (config == null || !File.Exists(DynamicPath))
		{
			return true;
		}

		int? bundled = BundledVersion();
		if (bundled == null)
		{
			return false;
		}
		return config.version < bundled.Value;
	}

	/// <summary>
	/// Copies the bundled data model over the dynamic one; cb gets null or the error text.
	/// </summary>
	public void UnbundleDynamic(Action<string> cb)
	{
		string path = BundledPath;
		StartCoroutine(FetchCoroutine("unbundling", path, ToUrl(path), true, cb));
	}

	/// <summary>
	/// Downloads the data model from url and, when it reads, makes it the dynamic copy; cb gets
	/// null or the error text. A failed download leaves the old copy in place.
	/// </summary>
	public void DownloadThriftDynamic(string url, Action<string> cb)
	{
		StartCoroutine(FetchCoroutine("downloading", url, url, false, cb));
	}

	/// <summary>
	/// Reads url through the engine's WWW and stores what it answers (Store); the log line names
	/// the verb and what is fetched (the bundled file's path, or the download's url).
	/// </summary>
	private IEnumerator FetchCoroutine(string verb, string what, string url, bool bundled, Action<string> cb)
	{
		if (string.IsNullOrEmpty(url))
		{
			Finish(cb, "no data model url");
			yield break;
		}

		Log.Info("DataModelFile: {0} {1}", verb, what);
		WWW www = new WWW(url);
		yield return www;

		string error = www.error;
		byte[] bytes = www.bytes;
		www.Dispose();
		if (string.IsNullOrEmpty(error))
		{
			error = Store(bytes, FolderUrl(url), bundled);
		}
		Finish(cb, error);
	}

	private static void Finish(Action<string> cb, string error)
	{
		if (string.IsNullOrEmpty(error))
		{
			error = null;
		}
		else
		{
			Log.Warning("DataModelFile: {0}", error);
		}
		if (cb != null)
		{
			cb(error);
		}
	}

	/// <summary>
	/// Reads the dynamic copy's config and the copy itself: OldVersion when either is absent or
	/// the version is below the required one (RequiredVersion), Corrupted when the copy does not
	/// read. On success the parsed model is kept for SetLastReadThriftDM. Right after Store, the
	/// model it parsed is taken as it is (only its version is checked), once: a later call reads
	/// the file again, so no model is post-processed twice.
	/// </summary>
	public AccessBase.Error ReadThriftDMConfig(out ConnectDataModel dataHandle)
	{
		dataHandle = null;
		lastReadThriftDM = null;

		int required;
		if (storedModel != null)
		{
			ClientDataModel stored = storedModel;
			ConnectDataModel handle = storedHandle;
			storedModel = null;
			storedHandle = null;
			required = RequiredVersion();
			if (handle.version < required)
			{
				return VersionTooOld(handle.version, required);
			}
			lastReadThriftDM = stored;
			dataHandle = handle;
			return null;
		}

		ConnectDataModel config = ReadConfig();
		if (config == null)
		{
			return new AccessBase.Error(AccessBase.Error.Code.OldVersion, "no data model config at " + ConfigPath);
		}
		required = RequiredVersion();
		if (config.version < required)
		{
			return VersionTooOld(config.version, required);
		}

		byte[] bytes;
		AccessBase.Error error = AccessBase.ReadBytes(DynamicPath, out bytes);
		if (error != null)
		{
			return error;
		}

		ClientDataModel model;
		error = Parse(bytes, out model);
		if (error != null)
		{
			return error;
		}

		// The file itself is the truth: a config written for other bytes does not count.
		int version = VersionOf(model);
		if (version < required)
		{
			return VersionTooOld(version, required);
		}

		lastReadThriftDM = model;
		dataHandle = new ConnectDataModel();
		dataHandle.version = version;
		dataHandle.hash = Hash(bytes);
		dataHandle.assetUrl = config.assetUrl ?? string.Empty;
		return null;
	}

	private static AccessBase.Error VersionTooOld(int version, int required)
	{
		return new AccessBase.Error(AccessBase.Error.Code.OldVersion, string.Format(CultureInfo.InvariantCulture, "data model version {0} is below the required {1}", version, required));
	}

	/// <summary>
	/// The lowest version the dynamic copy may have: AppConfig.bundledDataModelVersion when the
	/// build sets it, otherwise the bundled copy's own version, so a copy older than what ships is
	/// replaced by the bundled one.
	/// </summary>
	private int RequiredVersion()
	{
		if (AppConfig.bundledDataModelVersion > 0)
		{
			return AppConfig.bundledDataModelVersion;
		}
		int? bundled = BundledVersion();
		return bundled ?? 0;
	}

	/// <summary>
	/// Makes the model read by the last ReadThriftDMConfig (or, when there is none, the dynamic
	/// copy read now) ClientDataModel.current and builds its caches (PostProcess). On failure the
	/// previous current model is put back.
	/// </summary>
	public AccessBase.Error SetLastReadThriftDM()
	{
		ClientDataModel model = lastReadThriftDM;
		lastReadThriftDM = null;
		if (model == null)
		{
			byte[] bytes;
			AccessBase.Error error = AccessBase.ReadBytes(DynamicPath, out bytes);
			if (error != null)
			{
				return error;
			}
			error = Parse(bytes, out model);
			if (error != null)
			{
				return error;
			}
		}

		ClientDataModel previous = ClientDataModel.current;
		try
		{
			ClientDataModel.SetCurrent(model);
			model.PostProcess();
		}
		catch (Exception e)
		{
			ClientDataModel.SetCurrent(previous);
			return new AccessBase.Error(AccessBase.Error.Code.Corrupted, "data model post-process failed: " + e);
		}
		Log.Info("DataModelFile: data model version {0} is current", VersionOf(model));
		return null;
	}

	/// <summary>Deletes the dynamic copy and its config.</summary>
	public void DiscardDynamic()
	{
		Log.Warning("DataModelFile: discarding the dynamic data model");
		lastReadThriftDM = null;
		storedModel = null;
		storedHandle = null;
		AccessBase.Delete(DynamicPath);
		AccessBase.Delete(ConfigPath);
	}

	/// <summary>
	/// Checks that the bytes read as a data model, then writes them as the dynamic copy with its
	/// config and keeps the parsed model for the next ReadThriftDMConfig. The bundled copy's bytes
	/// (bundled) also tell the bundled version. Answers null or the error text.
	/// </summary>
	private string Store(byte[] bytes, string assetUrl, bool bundled)
	{
		if (bytes == null || bytes.Length == 0)
		{
			return "empty data model";
		}

		ClientDataModel model;
		AccessBase.Error error = Parse(bytes, out model);
		if (error != null)
		{
			return error.ToString();
		}

		var config = new ConnectDataModel();
		config.version = VersionOf(model);
		config.hash = Hash(bytes);
		config.assetUrl = assetUrl;
		if (bundled)
		{
			bundledVersion = config.version;
		}

		// The config goes last, so a copy without its config counts as absent.
		storedModel = null;
		storedHandle = null;
		AccessBase.Delete(ConfigPath);
		error = AccessBase.WriteBytes(DynamicPath, bytes);
		if (error == null)
		{
			error = AccessBase.WriteBytes(ConfigPath, Encoding.UTF8.GetBytes(FormatConfig(config)));
		}
		if (error != null)
		{
			return error.ToString();
		}

		lastReadThriftDM = null;
		storedModel = model;
		storedHandle = config;
		Log.Info("DataModelFile: stored data model version {0} hash {1}", config.version, config.hash);
		return null;
	}

	private static AccessBase.Error Parse(byte[] bytes, out ClientDataModel model)
	{
		model = null;
		try
		{
			model = ThriftUtility.DeserializeJson<ClientDataModel>(bytes);
			return null;
		}
		catch (Exception e)
		{
			return new AccessBase.Error(AccessBase.Error.Code.Corrupted, "data model does not read: " + e.Message);
		}
	}

	private static int VersionOf(ClientDataModel model)
	{
		if (model == null || model.infoDM == null)
		{
			return 0;
		}
		return model.infoDM.version;
	}

	/// <summary>Lowercase hex SHA-1 of the bytes, as the server's session hash.</summary>
	public static string Hash(byte[] bytes)
	{
		return Convert.ToHexStringLower(SHA1.HashData(bytes));
	}

	/// <summary>
	/// The bundled copy's version, read from its file the first time; null (and logged) when the
	/// file is absent or does not read.
	/// </summary>
	private int? BundledVersion()
	{
		if (bundledVersion != null)
		{
			return bundledVersion;
		}

		string path = BundledPath;
		byte[] bytes;
		AccessBase.Error error = AccessBase.ReadBytes(path, out bytes);
		if (error != null && error.code == AccessBase.Error.Code.OldVersion)
		{
			Log.Error("DataModelFile: no bundled data model at {0}", path);
			return null;
		}
		ClientDataModel model = null;
		if (error == null)
		{
			error = Parse(bytes, out model);
		}
		if (error != null)
		{
			Log.Error("DataModelFile: bundled data model: {0}", error);
			return null;
		}
		bundledVersion = VersionOf(model);
		return bundledVersion;
	}

	private static ConnectDataModel ReadConfig()
	{
		string path = ConfigPath;
		if (!File.Exists(path))
		{
			return null;
		}

		try
		{
			var config = new ConnectDataModel();
			bool hasVersion = false;
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				int separator = line.IndexOf('=');
				if (separator < 0)
				{
					continue;
				}
				string key = line.Substring(0, separator).Trim();
				string value = line.Substring(separator + 1).Trim();
				if (key == "version")
				{
					hasVersion = int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out config.version);
				}
				else if (key == "assetUrl")
				{
					config.assetUrl = value;
				}
			}
			return hasVersion ? config : null;
		}
		catch (Exception e)
		{
			Log.Warning("DataModelFile: cannot read {0}: {1}", path, e.Message);
			return null;
		}
	}

	private static string FormatConfig(ConnectDataModel config)
	{
		return "version=" + config.version.ToString(CultureInfo.InvariantCulture) + "\n"
			+ "assetUrl=" + (config.assetUrl ?? string.Empty) + "\n";
	}

	/// <summary>A file path as the engine's WWW takes it; a URL stays as it is.</summary>
	private static string ToUrl(string path)
	{
		if (path.Contains("://"))
		{
			return path;
		}
		return "file://" + Path.GetFullPath(path);
	}

	/// <summary>The URL of the folder that holds the file at url, ending in '/'.</summary>
	private static string FolderUrl(string url)
	{
		int query = url.IndexOfAny(new[] { '?', '#' });
		if (query >= 0)
		{
			url = url.Substring(0, query);
		}
		int slash = url.LastIndexOf('/');
		return slash >= 0 ? url.Substring(0, slash + 1) : url + "/";
	}
}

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
///       version=&lt;infoDM.version&gt;   hash=&lt;lowercase hex SHA-1 of datamodel.json's bytes&gt;
///       assetUrl=&lt;base URL of the asset bundles: the folder the copy came from&gt;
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

	// The bundled copy's version, read once per bundled file.
	private string bundledConfigPath;
	private DateTime bundledConfigWriteTime;
	private ConnectDataModel bundledConfig;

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

		ConnectDataModel bundled = ReadBundledConfig();
		if (bundled == null)
		{
			return false;
		}
		return config.version < bundled.version;
	}

	/// <summary>
	/// Copies the bundled data model over the dynamic one; cb gets null or the error text.
	/// </summary>
	public void UnbundleDynamic(Action<string> cb)
	{
		StartCoroutine(UnbundleCoroutine(cb));
	}

	private IEnumerator UnbundleCoroutine(Action<string> cb)
	{
		string path = BundledPath;
		Log.Info("DataModelFile: unbundling {0}", path);
		WWW www = new WWW(ToUrl(path));
		yield return www;

		string error = www.error;
		byte[] bytes = www.bytes;
		www.Dispose();
		if (string.IsNullOrEmpty(error))
		{
			error = Store(bytes, FolderUrl(ToUrl(path)));
		}
		Finish(cb, error);
	}

	/// <summary>
	/// Downloads the data model from url and, when it reads, makes it the dynamic copy; cb gets
	/// null or the error text. A failed download leaves the old copy in place.
	/// </summary>
	public void DownloadThriftDynamic(string url, Action<string> cb)
	{
		StartCoroutine(DownloadCoroutine(url, cb));
	}

	private IEnumerator DownloadCoroutine(string url, Action<string> cb)
	{
		if (string.IsNullOrEmpty(url))
		{
			Finish(cb, "no data model url");
			yield break;
		}

		Log.Info("DataModelFile: downloading {0}", url);
		WWW www = new WWW(url);
		yield return www;

		string error = www.error;
		byte[] bytes = www.bytes;
		www.Dispose();
		if (string.IsNullOrEmpty(error))
		{
			error = Store(bytes, FolderUrl(url));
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
	/// read. On success the parsed model is kept for SetLastReadThriftDM.
	/// </summary>
	public AccessBase.Error ReadThriftDMConfig(out ConnectDataModel dataHandle)
	{
		dataHandle = null;
		lastReadThriftDM = null;

		ConnectDataModel config = ReadConfig();
		if (config == null)
		{
			return new AccessBase.Error(AccessBase.Error.Code.OldVersion, "no data model config at " + ConfigPath);
		}
		int required = RequiredVersion();
		if (config.version < required)
		{
			return new AccessBase.Error(AccessBase.Error.Code.OldVersion, string.Format(CultureInfo.InvariantCulture, "data model version {0} is below the required {1}", config.version, required));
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
			return new AccessBase.Error(AccessBase.Error.Code.OldVersion, string.Format(CultureInfo.InvariantCulture, "data model version {0} is below the required {1}", version, required));
		}

		lastReadThriftDM = model;
		dataHandle = new ConnectDataModel();
		dataHandle.version = version;
		dataHandle.hash = Hash(bytes);
		dataHandle.assetUrl = config.assetUrl ?? string.Empty;
		return null;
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
		ConnectDataModel bundled = ReadBundledConfig();
		return bundled != null ? bundled.version : 0;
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
		AccessBase.Delete(DynamicPath);
		AccessBase.Delete(ConfigPath);
	}

	/// <summary>
	/// Checks that the bytes read as a data model, then writes them as the dynamic copy with its
	/// config. Answers null or the error text.
	/// </summary>
	private string Store(byte[] bytes, string assetUrl)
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

		// The config goes last, so a copy without its config counts as absent.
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

	private ConnectDataModel ReadBundledConfig()
	{
		string path = BundledPath;
		if (!File.Exists(path))
		{
			Log.Error("DataModelFile: no bundled data model at {0}", path);
			return null;
		}

		DateTime writeTime = File.GetLastWriteTimeUtc(path);
		if (bundledConfig == null || bundledConfigPath != path || bundledConfigWriteTime != writeTime)
		{
			byte[] bytes = File.ReadAllBytes(path);
			ClientDataModel model;
			AccessBase.Error error = Parse(bytes, out model);
			if (error != null)
			{
				Log.Error("DataModelFile: bundled data model: {0}", error);
				return null;
			}
			bundledConfig = new ConnectDataModel();
			bundledConfig.version = VersionOf(model);
			bundledConfig.hash = Hash(bytes);
			bundledConfig.assetUrl = FolderUrl(ToUrl(path));
			bundledConfigPath = path;
			bundledConfigWriteTime = writeTime;
		}
		return bundledConfig;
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
				else if (key == "hash")
				{
					config.hash = value;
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
			+ "hash=" + (config.hash ?? string.Empty) + "\n"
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

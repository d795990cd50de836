/*
 * Describes one downloadable asset bundle as a Thrift struct with an id, a priority, two hash
 * strings and an optional tag, which it reads and writes field by field through a TProtocol. From
 * the Android hash and the id it builds two names. The cache file name is the hash, an underscore
 * and the id. The download name is the hash followed directly by the id, and it is appended to a
 * base URL held by InitializationManager. The static parsers do the reverse: they split a file
 * name back into a 32-character hash and a bundle id, for both the current and the legacy naming.
 */
using System;
using Thrift;
using Thrift.Protocol;

[Serializable]
public class AssetBundleDM : TAbstractBase, TBase {
	/// <summary>
	/// Suffix that ParseFileName strips before reading the id, so a name ending in it still parses.
	/// </summary>
	private const string partialStr = "_partial";
	public int id;
	public int priority;
	public string iPhoneHash;
	public string androidHash;

	public AssetBundleDM() {
		this.iPhoneHash = string.Empty;
		this.androidHash = string.Empty;
	}

	public AssetBundleDM(int id, int priority, string iPhoneHash, string androidHash) : this() {
		this.id = id;
		this.priority = priority;
		this.iPhoneHash = iPhoneHash;
		this.androidHash = androidHash;
	}

	private string fileName;
	/// <summary>
	/// Every file name and URL built below comes from this hash.
	/// </summary>
	public string PlatformHash() {
		return androidHash;
	}

	public string CreateFileName() {
		// Computed once and cached; later changes to androidHash or id do not change the returned
		// name.
		if (fileName == null) {
			string hash = PlatformHash();
			fileName = CreateFileName(hash, id);
		}
		return fileName;
	}

	/// <summary>
	/// Example: a 32-character hash and id 7 give the hash followed by "_7", the form ParseFileName
	/// reads back.
	/// </summary>
	public static string CreateFileName(string hash, int id) {
		return hash + "_" + id;
	}

	private string urlfileName;
	public string CreateURLFileName() {
		if (urlfileName == null) {
			string hash = PlatformHash();
			// There is no separator here, so this matches the layout ParseFileNameLegacy reads,
			// with the id starting at index 32.
			urlfileName = hash + id;
		}
		return urlfileName;
	}

	public string CreateURL() {
		return Singleton<InitializationManager>.instance.dataModelAssetUrl + CreateURLFileName();
	}

	public static bool ParseFileName(string fileName, out string hash, out int bundleId) {
		hash = string.Empty;
		bundleId = -1;
		bool partial = false;
		// Index 32 is treated as the separator and the id starts at 33; a name of exactly 33
		// characters leaves an empty id, which TryParse rejects.
		if (fileName.Length < 33) return false;
		if (fileName.EndsWith(partialStr)) partial = true;
		// Example: a 32-character hash, then "_12", then "_partial" gives bundleId 12, because the
		// suffix length is taken off the id substring.
		if (!int.TryParse(fileName.Substring(33, fileName.Length - 33 - (partial ? partialStr.Length : 0)), out bundleId)) return false;
		hash = fileName.Substring(0, 32);
		return true;
	}

	public static bool ParseFileNameLegacy(string fileName, out string hash, out int bundleId) {
		hash = string.Empty;
		bundleId = -1;
		if (fileName.Length < 33) return false;
		// The id follows the hash directly, so a hash plus "45" gives 45, while a name with an
		// underscore at index 32 fails here.
		if (!int.TryParse(fileName.Substring(32), out bundleId)) return false;
		hash = fileName.Substring(0, 32);
		return true;
	}

	private string _tag;
	public string tag {
		get {
			return this._tag;
		}
		set {
			// Marks the tag as present so that Write emits field 5; fields 1 to 4 have no such
			// flag.
			this.__isset.tag = true;
			this._tag = value;
		}
	}


	public Isset __isset;
	[Serializable]
	public struct Isset {
		public bool tag;
	}

	public void Read (TProtocol iprot)
	{
		TField field;
		iprot.ReadStructBegin ();
		// Reads fields until the Stop marker. Unknown ids and fields with an unexpected wire type
		// are skipped, which leaves the current value in place (constructor defaults for a new
		// object).
		while (true)
		{
			field = iprot.ReadFieldBegin ();
			if (field.Type == TType.Stop) { 
				break;
			}
			switch (field.ID)
			{
				case 1:
					if (field.Type == TType.I32) {
						this.id = iprot.ReadI32 ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.I32) {
						this.priority = iprot.ReadI32 ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.String) {
						this.iPhoneHash = iprot.ReadString ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == TType.String) {
						this.androidHash = iprot.ReadString ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == TType.String) {
						// Goes through the tag setter, so reading a tag also sets __isset.tag.
						this.tag = iprot.ReadString ();
					} else { 
						TProtocolUtil.Skip (iprot, field.Type);
					}
					break;
				default: 
					TProtocolUtil.Skip (iprot, field.Type);
					break;
			}
			iprot.ReadFieldEnd ();
		}
		iprot.ReadStructEnd ();
	}

	public void Write (TProtocol oprot) {
		TStruct struc = new TStruct ("AssetBundleDM");
		oprot.WriteStructBegin (struc);
		// A single TField is reused, with its name, type and id overwritten before each field.
		TField field = new TField ();
		field.Name = "id";
		field.Type = TType.I32;
		field.ID = 1;
		oprot.WriteFieldBegin (field);
		oprot.WriteI32 (id);
		oprot.WriteFieldEnd ();
		field.Name = "priority";
		field.Type = TType.I32;
		field.ID = 2;
		oprot.WriteFieldBegin (field);
		oprot.WriteI32 (priority);
		oprot.WriteFieldEnd ();
		field.Name = "iPhoneHash";
		field.Type = TType.String;
		field.ID = 3;
		oprot.WriteFieldBegin (field);
		oprot.WriteString (iPhoneHash);
		oprot.WriteFieldEnd ();
		field.Name = "androidHash";
		field.Type = TType.String;
		field.ID = 4;
		oprot.WriteFieldBegin (field);
		oprot.WriteString (androidHash);
		oprot.WriteFieldEnd ();
		// The tag is optional and is omitted when null or never set; the other four fields are
		// always written.
		if (tag != null && __isset.tag) {
			field.Name = "tag";
			field.Type = TType.String;
			field.ID = 5;
			oprot.WriteFieldBegin (field);
			oprot.WriteString (tag);
			oprot.WriteFieldEnd ();
		}
		oprot.WriteFieldStop ();
		oprot.WriteStructEnd ();
	}


}

/*
 * Wraps a string-to-string dictionary and serializes it with Thrift as a struct whose field 1
 * holds the map. The indexer returns null for missing keys and writes by insert or overwrite. Read
 * replaces data with a new dictionary when field 1 arrives as a map and skips everything else.
 * Write emits only that field.
 */
using System;
using System.Collections.Generic;
using Thrift.Protocol;

/// <summary>
/// Serializing and deserializing use the Thrift library.
/// </summary>
[Serializable]
public class SerializableMap : TAbstractBase, TBase
{
	public Dictionary<string, string> data;

	/// <summary>
	/// Leaves data null. The indexer, Remove, Contains and Write need it set, either by the other
	/// constructor or by Read.
	/// </summary>
	public SerializableMap(){}

	public SerializableMap(Dictionary<string, string> data) : this ()
	{
		this.data = data;
	}

	public string this[string index] {
		get {
			string valueToReturn;
			// A missing key returns null instead of throwing, so a key stored with a null value
			// looks the same as an absent one.
			if(!this.data.TryGetValue(index, out valueToReturn)) {
				return null;
			}
			return valueToReturn;
		}
		set {
			this.data[index] = value;
		}
	}

	public bool Remove(string index) {
		return this.data.Remove(index);
	}

	public bool Contains(string index) {
		return this.data.ContainsKey(index);
	}

	#region Implementation of TBase
	public void Read (TProtocol iprot)
	{
		TField field;
		iprot.ReadStructBegin();
		while (true)
		{
			field = iprot.ReadFieldBegin();
			// The stop marker ends the field loop. Unknown field ids, or field 1 with a non-map
			// type, are skipped so that the rest of the struct still parses.
			if (field.Type == TType.Stop) { 
				break;
			}
			switch (field.ID)
			{
				case 1:
					if (field.Type == TType.Map) {
						TMap _map40 = iprot.ReadMapBegin();
						this.data = new Dictionary<string, string>();
						for(int _i41 = 0; _i41 < _map40.Count; ++_i41) {
							string _key42;
							string _val43;
							_key42 = iprot.ReadString();
							_val43 = iprot.ReadString();
							// If the stream repeats a key, the later value overwrites the earlier
							// one.
							this.data[_key42] = _val43;
						}
						iprot.ReadMapEnd();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
			}
			iprot.ReadFieldEnd();
		}
		iprot.ReadStructEnd();
	}

	public void Write (TProtocol oprot) {
		TStruct struc = new TStruct("SerializableMap");
		oprot.WriteStructBegin(struc);
		TField field = new TField();
		field.Name = "data";
		field.Type = TType.Map;
		field.ID = 1;
		oprot.WriteFieldBegin(field);
		{
			oprot.WriteMapBegin(new TMap(TType.String, TType.String, this.data.Count));
			foreach (var _iter47 in this.data.Keys)
			{
				oprot.WriteString(_iter47);
				oprot.WriteString(this.data[_iter47]);
			}
			oprot.WriteMapEnd();
		}
		oprot.WriteFieldEnd();
		// Writes the stop marker that Read's loop waits for before ending the struct.
		oprot.WriteFieldStop();
		oprot.WriteStructEnd();
	}
	#endregion
}

/*
 * Describes one skill effect and its parameters. Thrift Read and Write cover the id, type, delay,
 * scope team, success rate, and the numParams and textParams arrays from MultiParamDM. After
 * loading, UpdateFromDM reads the text parameters. It looks up four named keys in the model's
 * skill asset table to fill the AssetDM references, and parses two keys as
 * SkillEffectAssetPosition values, with DEFAULT replaced by BOTTOM. These derived fields are not
 * part of the stream, so UpdateFromDM has to run after Read or construction and again when the
 * asset table changes.
 */
using System;
using System.Collections.Generic;
using Thrift;
using UnityEngine;
using System.Linq;
using System.Runtime.CompilerServices;

[Serializable]
public class SkillEffectDM : MultiParamDM, Thrift.Protocol.TAbstractBase, Thrift.Protocol.TBase
{
  /// <summary>
  /// These are the textParamName values that UpdateFromDM matches exactly, case included, to pick
  /// parameters.
  /// </summary>
  private const string initAssetTextKey = "initAssetId";
  private const string selfAssetTextKey = "selfAssetId";
  private const string targetAssetTextKey = "targetAssetId";
  private const string locationAssetTextKey = "locationAssetId";
  private const string targetAssetPositionTextKey = "targetAssetPosition";
  private const string selfAssetPositionTextKey = "selfAssetPosition";
  /// <summary>
  /// Resolved asset references, filled only by UpdateFromDM and never serialized.
  /// </summary>
  public AssetDM initAssetDM;
  public  AssetDM selfAssetDM;
  public AssetDM targetAssetDM;
  public AssetDM locationAssetDM;

  /// <summary>
  /// Parsed from text parameters by UpdateFromDM; a fresh object starts at DEFAULT, the enum's zero
  /// value.
  /// </summary>
  public SkillEffectDM.SkillEffectAssetPosition selfAssetPosition;
  public SkillEffectDM.SkillEffectAssetPosition targetAssetPosition;

  public string id;
  public SkillEffectType skillEffectType;
  public float delay;
  public SkillEffectScopeTeam skillEffectScopeTeam;
  public float successRate;

  public SkillEffectDM()
  {
  }

  public SkillEffectDM(string id, SkillEffectType skillEffectType, float delay, SkillEffectScopeTeam skillEffectScopeTeam, float successRate, NumericParamDM[] numParams, TextParamDM[] textParams) : this()
  {
    this.id = id;
    this.skillEffectType = skillEffectType;
    this.delay = delay;
    this.skillEffectScopeTeam = skillEffectScopeTeam;
    this.successRate = successRate;
    this.numParams = numParams;
    this.textParams = textParams;
  }

  public override string baseDMId
  {
    get
    {
      return this.id;
    }
  }

  public override string baseClassName
  {
    get
    {
      return "skillEffectDM";
    }
  }

  /// <summary>
  /// Fallback used when a position is still DEFAULT after parsing. It is a mutable static, so
  /// changing it affects every instance on its next UpdateFromDM.
  /// </summary>
  private static SkillEffectDM.SkillEffectAssetPosition DEFAULT_ASSET_POS = SkillEffectDM.SkillEffectAssetPosition.BOTTOM;

  public void UpdateFromDM(ClientDataModel current)
  {
    // The asset references are cleared first, so a key removed from textParams, or a missing
    // asset, does not leave a link from an earlier call.
    this.targetAssetDM = initAssetDM = null;
    this.locationAssetDM = null;
    this.selfAssetDM = null;
    // This early return comes before the position fallbacks, so with no text parameters the
    // positions keep their prior values. On a fresh object both stay DEFAULT rather than BOTTOM.
    if (textParams == null || textParams.Length == 0) {
      return;
    }

    // FirstOrDefault takes the first parameter with the name, so later duplicates are ignored; a
    // missing key leaves the reference null.
    TextParamDM param = textParams.FirstOrDefault(w => w.textParamName == initAssetTextKey);
    if (param != null) {
      initAssetDM = current.skillAssetsDM.TryGetValue(param.textParamVal);
    }
    param = textParams.FirstOrDefault(w => w.textParamName == selfAssetTextKey);
    if (param != null) {
      selfAssetDM = current.skillAssetsDM.TryGetValue(param.textParamVal);
    }
    param = textParams.FirstOrDefault(w => w.textParamName == targetAssetTextKey);
    if (param != null) {
      targetAssetDM = current.skillAssetsDM.TryGetValue(param.textParamVal);
    }
    param = textParams.FirstOrDefault(w => w.textParamName == locationAssetTextKey);
    if (param != null) {
      locationAssetDM = current.skillAssetsDM.TryGetValue(param.textParamVal);
    }

    param = textParams.FirstOrDefault(w => w.textParamName == targetAssetPositionTextKey);
    if (param != null) {
      // The field is passed by ref, so the parse writes into it directly, and the check below
      // tests whatever it holds afterwards. If the parameter is absent, the field keeps the value
      // from any earlier call.
      ParseUtility.TryParseEnum(param.textParamVal, ref targetAssetPosition);
    }
    // For example, on a fresh object with no targetAssetPosition parameter, the field is DEFAULT
    // and becomes BOTTOM; a parameter that parses to TOP keeps TOP.
    if (targetAssetPosition == SkillEffectAssetPosition.DEFAULT) {
      targetAssetPosition = DEFAULT_ASSET_POS;
    }

    param = textParams.FirstOrDefault(w => w.textParamName == selfAssetPositionTextKey);
    if (param != null) {
      ParseUtility.TryParseEnum(param.textParamVal, ref selfAssetPosition);
    }
    if (selfAssetPosition == SkillEffectAssetPosition.DEFAULT) {
      selfAssetPosition = DEFAULT_ASSET_POS;
    }
  }

  /// <summary>
  /// DEFAULT is the zero value. Once textParams is non-empty, UpdateFromDM replaces it with the
  /// fallback in both position fields.
  /// </summary>
  public enum SkillEffectAssetPosition
  {
    DEFAULT,
    BOTTOM,
    CENTER,
    TOP
  }

  /// <summary>
  /// Matches each field id to its expected wire type and skips anything else. Fields absent from
  /// the stream keep their old values, and Read does not touch the derived asset fields, so
  /// UpdateFromDM must follow.
  /// </summary>
  public void Read(Thrift.Protocol.TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      Thrift.Protocol.TField field = iprot.ReadFieldBegin();
      if (field.Type == Thrift.Protocol.TType.Stop)
      {
        break;
      }
      switch (field.ID)
      {
      case 1:
        if (field.Type == Thrift.Protocol.TType.String)
          {
            this.id = iprot.ReadString();
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.I32)
          {
            // Enum values for fields 2 and 4 are cast from the integer without a range check.
            this.skillEffectType = (global::SkillEffectType)iprot.ReadI32();
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == Thrift.Protocol.TType.Double)
          {
            this.delay = (float)iprot.ReadDouble();
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == Thrift.Protocol.TType.I32)
          {
            this.skillEffectScopeTeam = (global::SkillEffectScopeTeam)iprot.ReadI32();
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == Thrift.Protocol.TType.Double)
          {
            this.successRate = (float)iprot.ReadDouble();
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == Thrift.Protocol.TType.List)
          {
            {
              Thrift.Protocol.TList _list28 = iprot.ReadListBegin();
              this.numParams = new NumericParamDM[_list28.Count];
              for (int _i29 = 0; _i29 < _list28.Count; ++_i29)
              {
                this.numParams[_i29] = new NumericParamDM();
                this.numParams[_i29].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == Thrift.Protocol.TType.List)
          {
            {
              // Text parameters feed UpdateFromDM. An empty list leaves a zero-length array, which
              // makes UpdateFromDM return right after clearing the asset links.
              Thrift.Protocol.TList _list30 = iprot.ReadListBegin();
              this.textParams = new TextParamDM[_list30.Count];
              for (int _i31 = 0; _i31 < _list30.Count; ++_i31)
              {
                this.textParams[_i31] = new TextParamDM();
                this.textParams[_i31].Read(iprot);
              }
              iprot.ReadListEnd();
            }
          }
          else
          {
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default:
          Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// numParams and textParams must be non-null because their Length forms the list headers. The
  /// resolved assets and positions are not written.
  /// </summary>
  public void Write(Thrift.Protocol.TProtocol oprot)
  {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SkillEffectDM");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    field.Name = "id";
    field.Type = Thrift.Protocol.TType.String;
    field.ID = 1;
    oprot.WriteFieldBegin(field);
    oprot.WriteString(id);
    oprot.WriteFieldEnd();
    field.Name = "skillEffectType";
    field.Type = Thrift.Protocol.TType.I32;
    field.ID = 2;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32((int)skillEffectType);
    oprot.WriteFieldEnd();
    field.Name = "delay";
    field.Type = Thrift.Protocol.TType.Double;
    field.ID = 3;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(delay);
    oprot.WriteFieldEnd();
    field.Name = "skillEffectScopeTeam";
    field.Type = Thrift.Protocol.TType.I32;
    field.ID = 4;
    oprot.WriteFieldBegin(field);
    oprot.WriteI32((int)skillEffectScopeTeam);
    oprot.WriteFieldEnd();
    field.Name = "successRate";
    field.Type = Thrift.Protocol.TType.Double;
    field.ID = 5;
    oprot.WriteFieldBegin(field);
    oprot.WriteDouble(successRate);
    oprot.WriteFieldEnd();
    field.Name = "numParams";
    field.Type = Thrift.Protocol.TType.List;
    field.ID = 6;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, numParams.Length));
      foreach (NumericParamDM _iter32 in numParams)
      {
        _iter32.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    field.Name = "textParams";
    field.Type = Thrift.Protocol.TType.List;
    field.ID = 7;
    oprot.WriteFieldBegin(field);
    {
      oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, textParams.Length));
      foreach (TextParamDM _iter33 in textParams)
      {
        _iter33.Write(oprot);
      }
      oprot.WriteListEnd();
    }
    oprot.WriteFieldEnd();
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
}

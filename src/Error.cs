/*
 * Represents an error as a Thrift struct with a code, a message and optional extra data, plus
 * factory methods for common error kinds. Each property setter marks its field in __isset. Write
 * emits only marked fields, and string fields only when they are also non-null, so a
 * default-constructed Error writes just the stop marker. Read consumes fields until a stop field
 * and skips unknown IDs or wrong wire types, so input carrying extra fields can still be read.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

[System.Serializable]
public class Error : TAbstractBase, TBase
{
  private ErrorCode _code;
  private string _message;
  private string _extraData;

  /// <summary>
  /// Records which fields were assigned through their setters; Write checks it to decide what to
  /// serialize.
  /// </summary>
  [System.Serializable]public struct Isset {
    public bool code;
    public bool message;
    public bool extraData;
  }

  public Isset __isset;

  #region Constructors

  public Error(ErrorCode code, string message) {
    this.code = code;
    this.message = message;
  }

  public Error(ErrorCode code, string message, string extraData) : this(code, message)
  {
      this.extraData = extraData;
  }

  /// <summary>
  /// Copies through the property setters, so all three isset flags become true even when the source
  /// left a field unset; Write still skips a null message or extraData.
  /// </summary>
  public Error(Error err)
  {
      code = err.code;
      message = err.message;
      extraData = err.extraData;
  }

  public Error() {
  }

  /// <summary>
  /// Formats as code:message with extraData on the next line; e.g. Communication with message
  /// "timeout" and null extraData gives "Communication:timeout" and a newline.
  /// </summary>
  public override string ToString()
  {
      return string.Format("{0}:{1}\n{2}", code, message, extraData);
  }

  #endregion

  #region Factory methods

  /// <summary>
  /// Stores the full exception text, including type and stack trace, as the message.
  /// </summary>
  public static Error Exception(System.Exception e)
  {
      return new Error(ErrorCode.Exception, e.ToString());
  }

  public static Error Communication(string message)
  {
      return new Error(ErrorCode.Communication, message);
  }

  /// <summary>
  /// Uses an empty message, not null, so Write still emits field 2 as an empty string.
  /// </summary>
  public static Error OutOfSync()
  {
      return new Error(ErrorCode.OutOfSync, string.Empty);
  }

  public static Error Deserialize(string message)
  {
      return new Error(ErrorCode.Deserialize, message);
  }

  #endregion

  public ErrorCode code
  {
    get
    {
      return _code;
    }
    set
    {
      __isset.code = true;
      this._code = value;
    }
  }

  public string message
  {
    get
    {
      return _message;
    }
    set
    {
      __isset.message = true;
      this._message = value;
    }
  }

  public string extraData
  {
    get
    {
      return _extraData;
    }
    set
    {
      __isset.extraData = true;
      this._extraData = value;
    }
  }

  /// <summary>
  /// Field IDs must match Write: 1 is the I32 code, 2 the message and 10 the extra data. A known ID
  /// arriving with another wire type is skipped rather than failing, and each assignment goes
  /// through a setter, so read fields count as set.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            code = (ErrorCode)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            message = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.String) {
            extraData = iprot.ReadString();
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

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("Error");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused, with its name, type and ID overwritten before each field is
    // written.
    TField field = new TField();
    if (__isset.code) {
      field.Name = "code";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)code);
      oprot.WriteFieldEnd();
    }
    if (message != null && __isset.message) {
      field.Name = "message";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(message);
      oprot.WriteFieldEnd();
    }
    if (extraData != null && __isset.extraData) {
      field.Name = "extraData";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(extraData);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }
}

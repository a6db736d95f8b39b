/**
 * 在线人数（MSGTYPE.OnlineCountResponse）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Two optional i64 fields. Each property setter marks its __isset flag, and Write emits only the
/// flagged fields, so a value never assigned is not sent.
/// </summary>
[Serializable]
public class OnlineCountResponse : TBase
{
  private long _goldCount;
  private long _silverCount;

  public long GoldCount
  {
    get
    {
      return _goldCount;
    }
    set
    {
      // Assigning even 0 sets the flag, so 0 is written rather than left out.
      __isset.goldCount = true;
      this._goldCount = value;
    }
  }

  public long SilverCount
  {
    get
    {
      return _silverCount;
    }
    set
    {
      __isset.silverCount = true;
      this._silverCount = value;
    }
  }


  /// <summary>
  /// Read fills the fields through the properties, so after a read these flags show which fields
  /// actually arrived.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool goldCount;
    public bool silverCount;
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Field headers are read until Stop. Only IDs 1 and 2 with type I64 are stored; a wrong type
      // or an unknown ID is skipped, so extra fields do not stop the parse.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            GoldCount = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            SilverCount = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs for skipped fields too, which keeps the protocol in step.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("OnlineCountResponse");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.goldCount) {
      field.Name = "goldCount";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(GoldCount);
      oprot.WriteFieldEnd();
    }
    if (__isset.silverCount) {
      field.Name = "silverCount";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(SilverCount);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the reader's loop, so it must always be written.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Values are printed whatever their flags, so an unset field shows as 0.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("OnlineCountResponse(");
    __sb.Append("GoldCount: ");
    __sb.Append(GoldCount);
    __sb.Append(",SilverCount: ");
    __sb.Append(SilverCount);
    __sb.Append(")");
    return __sb.ToString();
  }

}

/**
 * 上报夹到娃娃（MSGTYPE.RequestCatchToy）；updateTime 为毫秒
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Reports a caught toy's level and update time across a Thrift protocol, as field 1 (i32) and
/// field 2 (i64). Both are value fields, so only the __isset flags decide whether they are sent.
/// Read sets each flag through the property when its field arrives with the expected type.
/// </summary>
[Serializable]
public class RequestCatchToy : TBase
{
  private int _toyLvl;
  private long _updateTime;

  public int ToyLvl
  {
    get
    {
      return _toyLvl;
    }
    set
    {
      __isset.toyLvl = true;
      this._toyLvl = value;
    }
  }

  public long UpdateTime
  {
    get
    {
      return _updateTime;
    }
    set
    {
      __isset.updateTime = true;
      this._updateTime = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool toyLvl;
    public bool updateTime;
  }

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
            ToyLvl = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            // UpdateTime must arrive as i64; a sender that writes it as i32 has it skipped, not
            // widened.
            UpdateTime = iprot.ReadI64();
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
    TStruct struc = new TStruct("RequestCatchToy");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // For example, after setting only ToyLvl = 3, Write emits field 1 with 3 and then Stop.
    // Reading that leaves UpdateTime at 0 with its flag false.
    if (__isset.toyLvl) {
      field.Name = "toyLvl";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ToyLvl);
      oprot.WriteFieldEnd();
    }
    if (__isset.updateTime) {
      field.Name = "updateTime";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(UpdateTime);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RequestCatchToy(");
    __sb.Append("ToyLvl: ");
    // Unset fields print as 0, so this text cannot tell a missing value from a real zero.
    __sb.Append(ToyLvl);
    __sb.Append(",UpdateTime: ");
    __sb.Append(UpdateTime);
    __sb.Append(")");
    return __sb.ToString();
  }

}

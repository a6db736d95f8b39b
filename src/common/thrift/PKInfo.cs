/**
 * PK 战绩（胜/负）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Wins and losses as two optional i32 fields with IDs 1 and 2. The setters mark __isset, and only
/// flagged fields are written.
/// </summary>
[Serializable]
public class PKInfo : TBase
{
  private int _win;
  private int _lose;

  public int Win
  {
    get
    {
      return _win;
    }
    set
    {
      // Setting Win to 0 still marks it as set, so the 0 is sent.
      __isset.win = true;
      this._win = value;
    }
  }

  public int Lose
  {
    get
    {
      return _lose;
    }
    set
    {
      __isset.lose = true;
      this._lose = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool win;
    public bool lose;
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // An I32 field with ID 1 or 2 is stored; a wrong type or any other ID is skipped until Stop.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            Win = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Lose = iprot.ReadI32();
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
    TStruct struc = new TStruct("PKInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // If only Win is set to 3, field 1 and then Stop are written. The reader leaves Lose at 0 with
    // its flag false.
    if (__isset.win) {
      field.Name = "win";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Win);
      oprot.WriteFieldEnd();
    }
    if (__isset.lose) {
      field.Name = "lose";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Lose);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Both counts print even when unset, showing 0.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PKInfo(");
    __sb.Append("Win: ");
    __sb.Append(Win);
    __sb.Append(",Lose: ");
    __sb.Append(Lose);
    __sb.Append(")");
    return __sb.ToString();
  }

}

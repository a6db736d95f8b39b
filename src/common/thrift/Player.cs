/**
 * PK 玩家
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Carries one PK player's record (id, nickname, figure, money, catcher type, nested PKInfo, score)
/// to and from a Thrift protocol. Each property setter raises a matching flag in __isset, and Write
/// sends only flagged fields, so a field never assigned stays off the wire rather than going out as
/// zero or empty. Read walks the incoming fields by numeric ID and assigns them through the same
/// setters, which marks each received field as set. PKInfo is read and written by its own Read and
/// Write.
/// </summary>
[Serializable]
public class Player : TBase
{
  /// <summary>
  /// The backing fields hold the type defaults (0 or null) until a setter or Read fills them.
  /// </summary>
  private long _id;
  private string _nickname;
  private string _figure;
  private long _money;
  private PKCatcherType _type;
  private PKInfo _pkInfo;
  private int _score;

  public long Id
  {
    get
    {
      return _id;
    }
    set
    {
      // Assigning even the default value marks the field as set, so Id = 0 makes Write send a 0
      // instead of leaving field 1 out.
      __isset.id = true;
      this._id = value;
    }
  }

  public string Nickname
  {
    get
    {
      return _nickname;
    }
    set
    {
      __isset.nickname = true;
      this._nickname = value;
    }
  }

  public string Figure
  {
    get
    {
      return _figure;
    }
    set
    {
      __isset.figure = true;
      this._figure = value;
    }
  }

  public long Money
  {
    get
    {
      return _money;
    }
    set
    {
      __isset.money = true;
      this._money = value;
    }
  }

  public PKCatcherType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public PKInfo PkInfo
  {
    get
    {
      return _pkInfo;
    }
    set
    {
      __isset.pkInfo = true;
      this._pkInfo = value;
    }
  }

  public int Score
  {
    get
    {
      return _score;
    }
    set
    {
      __isset.score = true;
      this._score = value;
    }
  }


  /// <summary>
  /// Clearing a flag here hides a field from Write without changing its value. Read never clears
  /// flags, so a reused instance keeps earlier values for IDs that are absent from the new stream.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool nickname;
    public bool figure;
    public bool money;
    public bool type;
    public bool pkInfo;
    public bool score;
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // The loop runs until the Stop marker. Fields may arrive in any order, and each is matched
    // only by its ID.
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I64) {
            Id = iprot.ReadI64();
          } else { 
            // A known ID with an unexpected wire type is skipped rather than read, which leaves
            // both the property and its flag unchanged.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Nickname = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Figure = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            Money = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            // The 32-bit number is cast to PKCatcherType exactly as received; no range check
            // happens here.
            Type = (PKCatcherType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            // A fresh PKInfo replaces any earlier one before its own Read consumes the nested
            // struct.
            PkInfo = new PKInfo();
            PkInfo.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Score = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped, so a peer that sends extra fields can still be read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot) {
    TStruct struc = new TStruct("Player");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; each field's name, type and ID are all set before
    // WriteFieldBegin, so nothing carries over from the previous header.
    TField field = new TField();
    if (__isset.id) {
      field.Name = "id";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Id);
      oprot.WriteFieldEnd();
    }
    // Reference fields also need a non-null value: Nickname = null sets the flag, but the field is
    // still omitted.
    if (Nickname != null && __isset.nickname) {
      field.Name = "nickname";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Nickname);
      oprot.WriteFieldEnd();
    }
    if (Figure != null && __isset.figure) {
      field.Name = "figure";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Figure);
      oprot.WriteFieldEnd();
    }
    if (__isset.money) {
      field.Name = "money";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Money);
      oprot.WriteFieldEnd();
    }
    if (__isset.type) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (PkInfo != null && __isset.pkInfo) {
      field.Name = "pkInfo";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      PkInfo.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.score) {
      field.Name = "score";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Score);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct for the reading side. Fields are written in ID order, 1 to
    // 7.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("Player(");
    __sb.Append("Id: ");
    __sb.Append(Id);
    __sb.Append(",Nickname: ");
    // A null Nickname or Figure appends nothing, giving ",Nickname: ,Figure: ", while a null
    // PkInfo prints "<null>".
    __sb.Append(Nickname);
    __sb.Append(",Figure: ");
    __sb.Append(Figure);
    __sb.Append(",Money: ");
    __sb.Append(Money);
    __sb.Append(",Type: ");
    __sb.Append(Type);
    __sb.Append(",PkInfo: ");
    __sb.Append(PkInfo== null ? "<null>" : PkInfo.ToString());
    __sb.Append(",Score: ");
    __sb.Append(Score);
    __sb.Append(")");
    return __sb.ToString();
  }

}

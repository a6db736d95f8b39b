/**
 * PK 房间；timeInterval 为比赛时长（毫秒）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// A room with two nested Player structs, a status enum sent as i32, and an i64 time interval.
/// Setters mark __isset, and Write sends only flagged fields; the two players must also be
/// non-null.
/// </summary>
[Serializable]
public class PlayRoom : TBase
{
  private Player _player1;
  private Player _player2;
  private PlayRoomStatus _status;
  private long _timeInterval;

  public Player Player1
  {
    get
    {
      return _player1;
    }
    set
    {
      // Assigning null still sets the flag, but Write skips a null player.
      __isset.player1 = true;
      this._player1 = value;
    }
  }

  public Player Player2
  {
    get
    {
      return _player2;
    }
    set
    {
      __isset.player2 = true;
      this._player2 = value;
    }
  }

  public PlayRoomStatus Status
  {
    get
    {
      return _status;
    }
    set
    {
      __isset.status = true;
      this._status = value;
    }
  }

  public long TimeInterval
  {
    get
    {
      return _timeInterval;
    }
    set
    {
      __isset.timeInterval = true;
      this._timeInterval = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool player1;
    public bool player2;
    public bool status;
    public bool timeInterval;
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
          if (field.Type == TType.Struct) {
            // A new Player is filled by its own Read, which reads the nested struct through its
            // Stop marker before this loop moves on.
            Player1 = new Player();
            Player1.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Player2 = new Player();
            Player2.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // The i32 is cast without a range check, so a number with no named member still
            // becomes a PlayRoomStatus value.
            Status = (PlayRoomStatus)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            TimeInterval = iprot.ReadI64();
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
    TStruct struc = new TStruct("PlayRoom");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A player is written only when it is both non-null and flagged.
    if (Player1 != null && __isset.player1) {
      field.Name = "player1";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Player1.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Player2 != null && __isset.player2) {
      field.Name = "player2";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Player2.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.status) {
      field.Name = "status";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, the same form Read expects.
      oprot.WriteI32((int)Status);
      oprot.WriteFieldEnd();
    }
    if (__isset.timeInterval) {
      field.Name = "timeInterval";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(TimeInterval);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct, so a nested reader such as Player.Read returns at the right
    // place.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayRoom(");
    __sb.Append("Player1: ");
    // A null player prints as "<null>" instead of throwing.
    __sb.Append(Player1== null ? "<null>" : Player1.ToString());
    __sb.Append(",Player2: ");
    __sb.Append(Player2== null ? "<null>" : Player2.ToString());
    __sb.Append(",Status: ");
    // Status prints by its enum name, or as a number when no member matches.
    __sb.Append(Status);
    __sb.Append(",TimeInterval: ");
    __sb.Append(TimeInterval);
    __sb.Append(")");
    return __sb.ToString();
  }

}

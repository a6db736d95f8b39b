/**
 * 开始 PK（MSGTYPE.StartPK）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

[Serializable]
public class StartPK : TBase
{
  /// <summary>
  /// Holds the room; assign it through `PlayRoom` so that `__isset.playRoom` is raised and `Write`
  /// includes it.
  /// </summary>
  private PlayRoom _playRoom;

  public PlayRoom PlayRoom
  {
    get
    {
      return _playRoom;
    }
    set
    {
      // Setting null also raises the flag; `Write` still skips a null room.
      __isset.playRoom = true;
      this._playRoom = value;
    }
  }


  /// <summary>
  /// Holds the one presence flag for field 1, raised by the setter, including when `Read` assigns
  /// through it.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool playRoom;
  }

  /// <summary>
  /// Only field 1 with struct type is parsed; any other ID or type is skipped. Without a field 1
  /// the room keeps its previous value, which is null on a new instance.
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
          if (field.Type == TType.Struct) {
            // A new `PlayRoom` is made before reading, so a repeated field 1 replaces the earlier
            // room.
            PlayRoom = new PlayRoom();
            PlayRoom.Read(iprot);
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
    TStruct struc = new TStruct("StartPK");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both conditions are needed: the flag alone would call `Write` on a null room, and non-null
    // alone would emit a room set without the setter.
    if (PlayRoom != null && __isset.playRoom) {
      field.Name = "playRoom";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      PlayRoom.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Shows "&lt;null&gt;" when no room is held, otherwise the room's own `ToString` output.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("StartPK(");
    __sb.Append("PlayRoom: ");
    __sb.Append(PlayRoom== null ? "<null>" : PlayRoom.ToString());
    __sb.Append(")");
    return __sb.ToString();
  }

}

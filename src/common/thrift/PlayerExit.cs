/**
 * 对手退出（MSGTYPE.PlayerExit）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Wraps a single nested PlayRoom as field 1 of a PK message and converts it to and from a Thrift
/// protocol. Setting Room flags it in __isset. Write sends Room only when it is flagged and
/// non-null, and Read fills it through the setter while skipping every other field.
/// </summary>
[Serializable]
public class PlayerExit : TBase
{
  private PlayRoom _room;

  public PlayRoom Room
  {
    get
    {
      return _room;
    }
    set
    {
      __isset.room = true;
      this._room = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool room;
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
            // Each read builds a new PlayRoom. If field 1 is absent or has another wire type, Room
            // keeps its earlier value and flag.
            Room = new PlayRoom();
            Room.Read(iprot);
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
    TStruct struc = new TStruct("PlayerExit");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // With no room, only the Stop marker goes out, so reading the message back leaves Room null.
    if (Room != null && __isset.room) {
      field.Name = "room";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Room.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayerExit(");
    __sb.Append("Room: ");
    // The room's own ToString supplies the detail, and a null room prints "<null>".
    __sb.Append(Room== null ? "<null>" : Room.ToString());
    __sb.Append(")");
    return __sb.ToString();
  }

}

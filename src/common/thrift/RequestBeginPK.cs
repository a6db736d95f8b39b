/**
 * 请求开始 PK（MSGTYPE.RequestBeginPK）
 * Thrift struct of the PK socket, written in the pattern of the Thrift Compiler (0.9.0) output beside it.
 */
using System;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Wraps the requesting Player as field 1 of a PK message and converts it to and from a Thrift
/// protocol. The Player setter raises __isset.player. Write sends the nested struct only when it is
/// flagged and non-null, and Read skips any other field or any field 1 that is not a struct.
/// </summary>
[Serializable]
public class RequestBeginPK : TBase
{
  private Player _player;

  public Player Player
  {
    get
    {
      return _player;
    }
    set
    {
      __isset.player = true;
      this._player = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool player;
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
            // A new Player is read from the nested struct, so its own __isset flags record which
            // of its seven fields arrived.
            Player = new Player();
            Player.Read(iprot);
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
    TStruct struc = new TStruct("RequestBeginPK");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Without an assigned non-null Player, the message carries no fields, only the Stop marker.
    if (Player != null && __isset.player) {
      field.Name = "player";
      field.Type = TType.Struct;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      Player.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RequestBeginPK(");
    __sb.Append("Player: ");
    // Prints the nested Player's full text, including its unset fields, which show as 0 or empty.
    __sb.Append(Player== null ? "<null>" : Player.ToString());
    __sb.Append(")");
    return __sb.ToString();
  }

}

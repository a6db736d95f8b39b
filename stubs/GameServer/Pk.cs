// Part of the game-server stand-in: the PK socket on 127.0.0.1 (the framing of the game's Client.cs, the game's own Thrift classes): pairs two players into a room.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Protocol;

namespace GameServer
{
	public partial class Server
	{
		/// <summary>How long a match waits past the room's time for the players' RequestEndPK (they load the PK scene first) before the server ends it.</summary>
		const long PkGrace = 10000;

		TcpListener mPkListener;
		readonly object mPkLock = new object();
		readonly List<PkConn> mPkConns = new List<PkConn>();
		readonly List<PkRoom> mPkRooms = new List<PkRoom>();

		class PkConn
		{
			public Socket Socket;
			public Player Player;   // as the last RequestBeginPK gave it
			public PkRoom Room;
		}

		/// <summary>A room: Conns[0] plays Player1, Conns[1] Player2 (null once gone).</summary>
		class PkRoom
		{
			public PlayRoom Room;
			public PkConn[] Conns = new PkConn[2];
			public bool[] Ready = new bool[2];
			public Timer Timer;
		}

		partial void StartPk(int port)
		{
			mPkListener = new TcpListener(IPAddress.Loopback, port);
			mPkListener.Start();
			PkPort = ((IPEndPoint)mPkListener.LocalEndpoint).Port;
			new Thread(PkAccept) { IsBackground = true, Name = "GameServer PK" }.Start();
		}

		partial void StopPk()
		{
			if (mPkListener == null) {
				return;
			}
			mPkListener.Stop();
			mPkListener = null;
			lock (mPkLock) {
				foreach (PkConn c in mPkConns.ToArray()) {
					c.Socket.Close();
				}
				foreach (PkRoom r in mPkRooms) {
					if (r.Timer != null) {
						r.Timer.Dispose();
					}
				}
			}
		}

		void PkAccept()
		{
			TcpListener listener = mPkListener;
			while (true) {
				Socket s;
				try {
					s = listener.AcceptSocket();
				} catch (Exception) {
					return;
				}
				var c = new PkConn { Socket = s };
				lock (mPkLock) {
					mPkConns.Add(c);
				}
				new Thread(() => PkRead(c)) { IsBackground = true, Name = "GameServer PK player" }.Start();
			}
		}

		/// <summary>Client to server: [int32 LE length of type and struct][int32 LE MSGTYPE][Thrift binary struct], one after another.</summary>
		void PkRead(PkConn c)
		{
			var stream = new NetworkStream(c.Socket);
			byte[] head = new byte[8];
			try {
				while (true) {
					stream.ReadExactly(head, 0, 8);
					byte[] payload = new byte[BitConverter.ToInt32(head, 0) - 4];
					stream.ReadExactly(payload, 0, payload.Length);
					string name = ((MSGTYPE)BitConverter.ToInt32(head, 4)).ToString();
					TBase msg = (TBase)Activator.CreateInstance(typeof(MSGTYPE).Assembly.GetType(name));
					msg.Read(new TBinaryProtocol(new CSharpBufTransport(payload)));
					lock (mPkLock) {
						Console.WriteLine("[server] pk " + PkWho(c) + " " + name);
						PkHandle(c, msg);
					}
				}
			} catch (Exception e) {
				if (!(e is System.IO.IOException || e is ObjectDisposedException)) {
					Console.WriteLine("[server] pk " + PkWho(c) + " error: " + e.Message);
				}
			}
			lock (mPkLock) {
				Console.WriteLine("[server] pk " + PkWho(c) + " disconnected");
				PkLeave(c);
				mPkConns.Remove(c);
			}
			c.Socket.Close();
		}

		void PkHandle(PkConn c, TBase msg)
		{
			switch (msg) {
				case RequestBeginPK b: PkBegin(c, b.Player); break;
				case RequestReady _: PkReady(c); break;
				case RequestCatchToy _: PkCatch(c); break;
				case RequestEndPK _: PkEnd(c.Room); break;
				case ExitPK _: PkLeave(c); break;
				case RequestOnlineCount _:
					PkSend(c, new OnlineCountResponse {
						GoldCount = mPkConns.Count(o => o.Player != null && o.Player.Type == PKCatcherType.Gold),
						SilverCount = mPkConns.Count(o => o.Player != null && o.Player.Type == PKCatcherType.Silver) });
					break;
			}
		}

		/// <summary>Joins a room waiting with the same stake (both then get MatchingSuccess with the other), else opens one.</summary>
		void PkBegin(PkConn c, Player p)
		{
			PkLeave(c);
			Account a;
			lock (State) {
				State.Accounts.TryGetValue(p.Id, out a);
				p.PkInfo = new PKInfo { Win = a != null ? a.PkWin : 0, Lose = a != null ? a.PkLose : 0 };
			}
			p.Score = 0;
			c.Player = p;
			PkRoom r = mPkRooms.FirstOrDefault(o => o.Conns[1] == null && o.Room.Status != PlayRoomStatus.Playing
				&& o.Room.Player1.Money == p.Money && o.Room.Player1.Type == p.Type && o.Room.Player1.Id != p.Id);
			if (r == null) {
				r = new PkRoom { Room = new PlayRoom { Player1 = p, Status = PlayRoomStatus.UnReady, TimeInterval = State.Seed.Pk.MatchTime } };
				r.Conns[0] = c;
				mPkRooms.Add(r);
				c.Room = r;
				PkSend(c, new BeginPKResponse { Code = Code.Ok, Msg = "ok", PlayRoom = r.Room });
				return;
			}
			r.Room.Player2 = p;
			r.Conns[1] = c;
			c.Room = r;
			PkSend(c, new BeginPKResponse { Code = Code.Ok, Msg = "ok", PlayRoom = r.Room });
			PkSend(r.Conns[0], new MatchingSuccess { Player = p, PlayRoom = r.Room });
			PkSend(c, new MatchingSuccess { Player = r.Room.Player1, PlayRoom = r.Room });
		}

		/// <summary>Ready1/Ready2: that player is ready; both ready: Playing, StartPK to both, and the match's clock runs.</summary>
		void PkReady(PkConn c)
		{
			PkRoom r = c.Room;
			if (r == null || r.Room.Status == PlayRoomStatus.Playing || r.Room.Status == PlayRoomStatus.End) {
				return;
			}
			r.Ready[Array.IndexOf(r.Conns, c)] = true;
			r.Room.Status = r.Ready[0] && r.Ready[1] ? PlayRoomStatus.Playing : r.Ready[0] ? PlayRoomStatus.Ready1 : PlayRoomStatus.Ready2;
			foreach (PkConn o in r.Conns) {
				PkSend(o, new ReadyResponse { Code = Code.Ok, Status = r.Room.Status, Player1 = r.Room.Player1, Player2 = r.Room.Player2 });
			}
			if (r.Room.Status == PlayRoomStatus.Playing) {
				foreach (PkConn o in r.Conns) {
					PkSend(o, new StartPK { PlayRoom = r.Room });
				}
				r.Timer = new Timer(delegate { lock (mPkLock) { PkEnd(r); } }, null, r.Room.TimeInterval + PkGrace, Timeout.Infinite);
			}
		}

		/// <summary>A toy caught: one more in the player's score; both get the room.</summary>
		void PkCatch(PkConn c)
		{
			PkRoom r = c.Room;
			if (r == null || r.Room.Status != PlayRoomStatus.Playing) {
				return;
			}
			Player p = r.Conns[0] == c ? r.Room.Player1 : r.Room.Player2;
			p.Score = p.Score + 1;
			foreach (PkConn o in r.Conns) {
				PkSend(o, new CatchToyResponse { Room = r.Room });
			}
		}

		/// <summary>The match ends (a player's RequestEndPK or the clock): End, the players' win/loss records, EndPKResponse to both.</summary>
		void PkEnd(PkRoom r)
		{
			if (r == null || r.Room.Status != PlayRoomStatus.Playing) {
				return;
			}
			r.Room.Status = PlayRoomStatus.End;
			r.Timer.Dispose();
			mPkRooms.Remove(r);
			Player p1 = r.Room.Player1, p2 = r.Room.Player2;
			if (p1.Score != p2.Score) {
				Player winner = p1.Score > p2.Score ? p1 : p2, loser = winner == p1 ? p2 : p1;
				lock (State) {
					Account a;
					if (State.Accounts.TryGetValue(winner.Id, out a)) {
						a.PkWin++;
					}
					if (State.Accounts.TryGetValue(loser.Id, out a)) {
						a.PkLose++;
					}
				}
			}
			foreach (PkConn o in r.Conns) {
				PkSend(o, new EndPKResponse { Room = r.Room });
			}
		}

		/// <summary>The player leaves the room (ExitPK, a new begin, the socket closed). The other gets PlayerExit: while waiting it stays as Player1; a match plays on to its end.</summary>
		void PkLeave(PkConn c)
		{
			PkRoom r = c.Room;
			if (r == null) {
				return;
			}
			c.Room = null;
			if (r.Room.Status == PlayRoomStatus.End) {
				return;
			}
			int i = Array.IndexOf(r.Conns, c);
			PkConn other = r.Conns[1 - i];
			r.Conns[i] = null;
			if (r.Room.Status != PlayRoomStatus.Playing) {
				if (i == 0) {
					r.Conns = new PkConn[] { r.Conns[1], null };
					r.Ready = new bool[] { r.Ready[1], false };
					r.Room.Player1 = r.Room.Player2;
				}
				r.Ready[1] = false;
				r.Room.Player2 = null;
				if (other == null) {
					mPkRooms.Remove(r);
					return;
				}
				r.Room.Status = r.Ready[0] ? PlayRoomStatus.Ready1 : PlayRoomStatus.UnReady;
			}
			PkSend(other, new PlayerExit { Room = r.Room });
		}

		/// <summary>Server to client: [int32 LE length of the struct][int32 LE MSGTYPE][Thrift binary struct], one frame a send.</summary>
		void PkSend(PkConn c, TBase msg)
		{
			if (c == null) {
				return;
			}
			var t = new CSharpBufTransport(new byte[128]);
			msg.Write(new TBinaryProtocol(t));
			int len = t.getPosition();
			byte[] frame = new byte[8 + len];
			BitConverter.GetBytes(len).CopyTo(frame, 0);
			BitConverter.GetBytes((int)Enum.Parse(typeof(MSGTYPE), msg.GetType().Name)).CopyTo(frame, 4);
			Buffer.BlockCopy(t.getData(), 0, frame, 8, len);
			Console.WriteLine("[server] pk -> " + PkWho(c) + " " + msg.GetType().Name);
			try {
				c.Socket.Send(frame);
			} catch (Exception) {
				// gone: its reader thread takes it out of the room
			}
		}

		static string PkWho(PkConn c)
		{
			return c.Player != null ? c.Player.Id.ToString() : "(new)";
		}
	}
}

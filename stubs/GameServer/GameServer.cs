// Stands in for the game's network server: rooms of four seats answering the requests of
// src/CoreNetwork.Requests.cs, each message framed as a 4-byte little-endian length + its bytes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

/// <summary>
/// Runs a loopback TCP server with one accept thread and one thread per connection, and handles
/// every request under one lock, so rooms, seats, scores and the shared entry index change one
/// message at a time. A join takes the first room with a free seat and makes a new room only when
/// all are full; a room resets once its last seat leaves. Game entries get a rising index and the
/// sender's seat, and an update returns those above the asked counter. Ready, start and game
/// messages get no reply, and MoveClock shifts every started clock back.
/// </summary>
public unsafe class GameServer
{
	class Room
	{
		public static readonly BO_Player Empty = new BO_Player { playerId = -1, seatId = -1 };
		public short id;
		public uint updateCounter;
		/// <summary>Environment.TickCount64 when the match clock started, null before.</summary>
		public long? start;
		public BO_Player[] seats = new BO_Player[GGJConst.ROOM_MAX_PLAYER];
		public BO_Score[] scores = new BO_Score[GGJConst.ROOM_MAX_PLAYER];
		public List<BO_GameData> entries = new List<BO_GameData>();

		public Room(short id)
		{
			this.id = id;
			Reset();
		}

		public void Reset()
		{
			start = null;
			entries.Clear();
			Array.Clear(scores);
			Array.Fill(seats, Empty);
		}
	}

	class Client
	{
		public Socket socket;
		public short playerId = -1;
		public Room room;
		public int seat = -1;
	}

	readonly object sync = new object();
	readonly TcpListener listener;
	readonly List<Room> rooms = new List<Room>();
	readonly List<Client> clients = new List<Client>();
	short lastPlayerId;
	uint lastIndex;

	public GameServer(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public void Start()
	{
		listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Stop();
		lock (sync)
			foreach (Client c in clients)
				c.socket.Close();
	}

	public void MoveClock(int seconds)
	{
		lock (sync)
			foreach (Room r in rooms)
				r.start -= seconds * 1000L;
	}

	void Accept()
	{
		try
		{
			while (true)
			{
				Client c = new Client { socket = listener.AcceptSocket() };
				c.socket.NoDelay = true;
				lock (sync)
					clients.Add(c);
				new Thread(() => Serve(c)) { IsBackground = true }.Start();
			}
		}
		catch (Exception) { }
	}

	static bool Read(Socket s, byte[] b, int n)
	{
		for (int got = 0, r; got < n; got += r)
			if ((r = s.Receive(b, got, n - got, SocketFlags.None)) <= 0)
				return false;
		return true;
	}

	void Serve(Client c)
	{
		byte[] len = new byte[4];
		try
		{
			while (Read(c.socket, len, 4))
			{
				int n = BitConverter.ToInt32(len, 0);
				if (n < sizeof(int) || n > 65536)
					break;
				// Zero-padded to the largest request, so a short message reads as zeros.
				byte[] m = new byte[Math.Max(n, sizeof(BO_GameData))];
				if (!Read(c.socket, m, n))
					break;
				byte[] reply;
				lock (sync)
					reply = Handle(c, m);
				if (reply != null)
					c.socket.Send(reply);
			}
		}
		catch (Exception) { }
		lock (sync)
		{
			Leave(c);
			clients.Remove(c);
		}
		c.socket.Close();
	}

	static byte[] Pack<T>(T v) where T : unmanaged
	{
		byte[] b = new byte[sizeof(int) + sizeof(T)];
		fixed (byte* p = b)
		{
			*(int*)p = sizeof(T);
			*(T*)(p + sizeof(int)) = v;
		}
		return b;
	}

	static void Fill(BO_ROOM* r, Room room)
	{
		r->roomId = room != null ? room.id : (short)-1;
		// The four BO_Player follow the two shorts.
		BO_Player* p = (BO_Player*)(&r->time + 1);
		for (int i = 0; i < GGJConst.ROOM_MAX_PLAYER; i++)
			p[i] = room != null ? room.seats[i] : Room.Empty;
	}

	void Join(Client c)
	{
		Room room = rooms.Find(r => Array.FindIndex(r.seats, s => s.seatId < 0) >= 0);
		if (room == null)
			rooms.Add(room = new Room((short)(rooms.Count + 1)));
		c.room = room;
		c.seat = Array.FindIndex(room.seats, s => s.seatId < 0);
		room.seats[c.seat] = new BO_Player { playerId = c.playerId, roomId = room.id, seatId = (sbyte)c.seat };
		room.updateCounter++;
	}

	void Leave(Client c)
	{
		Room room = c.room;
		if (room == null)
			return;
		room.seats[c.seat] = Room.Empty;
		room.updateCounter++;
		c.room = null;
		c.seat = -1;
		if (Array.TrueForAll(room.seats, s => s.seatId < 0))
			room.Reset();
	}

	byte[] Handle(Client c, byte[] m)
	{
		fixed (byte* p = m)
		{
			Room room = c.room;
			switch (*(GGJ_ReqHeader*)p)
			{
			case GGJ_ReqHeader.LOGIN_REQ:
				lastPlayerId = (short)(lastPlayerId % short.MaxValue + 1);
				c.playerId = lastPlayerId;
				return Pack(new RES_Login { header = GGJ_ResHeader.LOGIN_SUCCESS_RES, playerId = c.playerId });
			case GGJ_ReqHeader.ROOM_JOIN_REQ:
				{
					Leave(c);
					Join(c);
					RES_JoinRoom res = new RES_JoinRoom { header = GGJ_ResHeader.ROOM_JOIN_SUCCESS_RES, updateCounter = c.room.updateCounter };
					Fill(&res.room, c.room);
					return Pack(res);
				}
			case GGJ_ReqHeader.ROOM_UPDATE_REQ:
				{
					RES_RoomUpdate res = new RES_RoomUpdate { header = GGJ_ResHeader.ROOM_UPDATE_RES, updateCounter = room != null ? room.updateCounter : 0 };
					Fill(&res.room, room);
					return Pack(res);
				}
			case GGJ_ReqHeader.ROOM_READY_REQ:
				if (room != null)
				{
					room.seats[c.seat].ready = (sbyte)(((REQ_Ready*)p)->ready != 0 ? 1 : 0);
					room.updateCounter++;
				}
				return null;
			case GGJ_ReqHeader.ROOM_START_REQ:
				if (room != null)
				{
					room.seats[c.seat].start = 1;
					room.updateCounter++;
					if (room.start == null && Array.TrueForAll(room.seats, s => s.start == 1))
						room.start = Environment.TickCount64;
				}
				return null;
			case GGJ_ReqHeader.ROOM_LEAVE_REQ:
				Leave(c);
				return Pack(GGJ_ResHeader.ROOM_LEAVE_SUCCESS_RES);
			case GGJ_ReqHeader.GAME_INPUT_REQ:
			case GGJ_ReqHeader.GAME_DEATH_REQ:
			case GGJ_ReqHeader.GAME_SPAWN_REQ:
				if (room != null)
				{
					BO_GameData d = *(BO_GameData*)p;
					d.index = ++lastIndex;
					d.senderSeatId = (sbyte)c.seat;
					room.entries.Add(d);
					if (d.header == GGJ_ReqHeader.GAME_DEATH_REQ)
					{
						X_GameDeath* x = (X_GameDeath*)p;
						if (x->killer >= 0 && x->killer < GGJConst.ROOM_MAX_PLAYER)
							room.scores[x->killer].killCount++;
						if (x->assister >= 0 && x->assister < GGJConst.ROOM_MAX_PLAYER)
							room.scores[x->assister].assistCount++;
						room.scores[c.seat].deathCount++;
					}
				}
				return null;
			case GGJ_ReqHeader.GAME_UPDATE_REQ:
				{
					RES_GameUpdate res = new RES_GameUpdate { header = GGJ_ResHeader.GAME_UPDATE_RES };
					BO_GameData* d = (BO_GameData*)(&res.count + 1);
					uint counter = ((REQ_Counter*)p)->counter;
					if (room != null)
						foreach (BO_GameData e in room.entries)
							if (e.index > counter && res.count < GGJConst.ROOM_MAX_DATA)
								d[res.count++] = e;
					return Pack(res);
				}
			case GGJ_ReqHeader.GAME_TIME_REQ:
				{
					int time = room != null && room.start != null ? (int)((Environment.TickCount64 - room.start.Value) / 1000) : 0;
					return Pack(new RES_GameTime { header = GGJ_ResHeader.GAME_TIME_RES, time = time });
				}
			case GGJ_ReqHeader.GAME_SCORE_REQ:
				{
					RES_GameScore res = new RES_GameScore { header = GGJ_ResHeader.GAME_SCORE_RES };
					BO_Score* s = (BO_Score*)(&res.header + 1);
					for (int i = 0; i < GGJConst.ROOM_MAX_PLAYER && room != null; i++)
						s[i] = room.scores[i];
					return Pack(res);
				}
			}
			return null;
		}
	}
}

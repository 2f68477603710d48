public unsafe partial struct BO_ROOM
{
	/// <summary>
	/// The BO_Player at that seat of the 96 bytes, which hold four of them in seat order.
	/// </summary>
	public BO_Player GetPlayer(int seat)
	{
		fixed (sbyte* p = _player) return ((BO_Player*)p)[seat];
	}
}

public struct REQ_Header
{
	public GGJ_ReqHeader header;
}

public struct REQ_Ready
{
	public GGJ_ReqHeader header;
	public sbyte ready;
}

/// <summary>
/// Room and game updates: the server answers with what changed after this counter.
/// </summary>
public struct REQ_Counter
{
	public GGJ_ReqHeader header;
	public uint counter;
}

public struct RES_Login
{
	public GGJ_ResHeader header;
	public short playerId;
}

public struct RES_JoinRoom
{
	public GGJ_ResHeader header;
	public uint updateCounter;
	public BO_ROOM room;
}

public struct RES_RoomUpdate
{
	public GGJ_ResHeader header;
	public uint updateCounter;
	public BO_ROOM room;
}

/// <summary>
/// Up to GGJConst.ROOM_MAX_DATA entries in the BO_GameData layout, oldest first; each entry's
/// header tells whether it is an X_GameInput, X_GameDeath or X_GameSpawn.
/// </summary>
public unsafe struct RES_GameUpdate
{
	public GGJ_ResHeader header;
	public int count;
	fixed byte _data[GGJConst.ROOM_MAX_DATA * BO_GameData.size];

	public BO_GameData GetData(int i)
	{
		fixed (byte* p = _data) return ((BO_GameData*)p)[i];
	}
}

/// <summary>
/// Whole seconds since the match began.
/// </summary>
public struct RES_GameTime
{
	public GGJ_ResHeader header;
	public int time;
}

public unsafe struct RES_GameScore
{
	public GGJ_ResHeader header;
	fixed byte _score[GGJConst.ROOM_MAX_PLAYER * BO_Score.size];

	public BO_Score GetScore(int seat)
	{
		fixed (byte* p = _score) return ((BO_Score*)p)[seat];
	}
}

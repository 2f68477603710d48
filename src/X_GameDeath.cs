/// <summary>
/// Has the same field sequence as X_GameInput and X_GameSpawn, and its private skip fields fill the
/// remaining slots.
/// </summary>
public struct X_GameDeath
{
	public GGJ_ReqHeader header;
	public uint index;
	public sbyte senderSeatId;
	public sbyte killer;
	public sbyte assister;
	private sbyte skip3;
	private BO_Vec2 skip4;
	private BO_Vec2 skip5;
}

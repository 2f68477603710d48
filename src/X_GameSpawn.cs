/// <summary>
/// Matches X_GameInput's layout but carries only a position, so its second vector slot is a private
/// skip field.
/// </summary>
public struct X_GameSpawn
{
	public GGJ_ReqHeader header;
	public uint index;
	public sbyte senderSeatId;
	private sbyte skip1;
	private sbyte skip2;
	private sbyte skip3;
	public BO_Vec2 position;
	private BO_Vec2 skip4;
}

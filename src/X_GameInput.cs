/// <summary>
/// Carries the sender seat, position and velocity, with three private sbyte skips between the seat
/// and the vectors.
/// </summary>
public struct X_GameInput
{
	public GGJ_ReqHeader header;
	public uint index;
	public sbyte senderSeatId;
	private sbyte skip1;
	private sbyte skip2;
	private sbyte skip3;
	public BO_Vec2 position;
	public BO_Vec2 velocity;
}

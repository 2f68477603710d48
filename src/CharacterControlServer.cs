/// <summary>
/// The character of another seat, moved only by network messages through GameplayManager.
/// </summary>
public class CharacterControlServer : CharacterControl
{
}

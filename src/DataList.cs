/*
 * Shared constants: sound indices passed to SoundManager, the match length, character names, one
 * colour per player slot used by CharacterControl.Setup, and the Rigidbody2D mass and drag
 * restored by ResetRigidbody. The colours and physics values are static fields rather than const,
 * because Color cannot be const.
 */
using UnityEngine;

public static class DataList
{
	public const int SoundBGM_Title   = 0;
	public const int SoundBGM_Battle  = 1;
	
	public const int SoundSFX_Button  = 0;
	public const int SoundSFX_PlayerHit  = 1;
	public const int SoundSFX_WallHit  = 2;
	public const int SoundSFX_Dead = 3;
	public const int SoundSFX_Spawn = 4;
	
	public const int Gameplay_MaxTime = 95;
	
	public const string CharacterWarrior 	= "Warrior";
	public const string CharacterArcher 	= "Archer";
	public const string CharacterMagician 	= "Magician";
	public const string CharacterRogue 		= "Rogue";
	
	/// <summary>
	/// Color32 components from 0 to 255 convert implicitly to Color channels from 0 to 1.
	/// </summary>
	public static Color PlayerColor1 = new Color32(255,80,80,255);
	public static Color PlayerColor2 = new Color32(051,102,255,255);
	public static Color PlayerColor3 = new Color32(051,204,051,255);
	public static Color PlayerColor4 = new Color32(255,204,000,255);
	
	public static float PlayerRigidMass = 1.0f;
	public static float PlayerRigidDrag = 1.5f;
	
}

/*
 * Shared base for a player's avatar. Setup stores a PlayerStatus, tints the round border by the
 * player slot and picks the sprite whose characterID matches. The remaining methods drive the
 * Rigidbody2D and show or hide the avatar. CharacterControlClient extends it for the local player,
 * and its collision code reads playerStatus from the avatars it hits.
 */
using UnityEngine;
using TalteBex;

public class CharacterControl : JalnovexBehaviour
{
	/// <summary>
	/// Read by other avatars on collision to credit kills and assists, so Setup must run before any
	/// hit can be scored.
	/// </summary>
	public PlayerStatus playerStatus;
	public Collider2D collide;
	public Rigidbody2D rigid;
	public GameObject characterGroup;
	
	[SerializeField]
	private SpriteRenderer character;
	[SerializeField]
	private SpriteRenderer roundBorder;
	
	public void Setup(PlayerStatus status)
	{
		playerStatus = status;
		
		// Only slots 0 to 3 are mapped; any other value leaves the border colour as it was.
		switch(playerStatus.player)
		{
		case 0:
			roundBorder.color = DataList.PlayerColor1;
			break;
		case 1:
			roundBorder.color = DataList.PlayerColor2;
			break;
		case 2:
			roundBorder.color = DataList.PlayerColor3;
			break;
		case 3:
			roundBorder.color = DataList.PlayerColor4;
			break;
		}
		
		// The sprite comes from the first CharacterList entry with the same characterID; IDs
		// outside 0 to 3 keep the current sprite.
		switch(playerStatus.characterID)
		{
		case 0:
			character.sprite = Singleton<GameData>.Instance.characterData.CharacterList.Find(x => x.characterID == 0).characterSprite;
			break;
		case 1:
			character.sprite = Singleton<GameData>.Instance.characterData.CharacterList.Find(x => x.characterID == 1).characterSprite;
			break;
		case 2:
			character.sprite = Singleton<GameData>.Instance.characterData.CharacterList.Find(x => x.characterID == 2).characterSprite;
			break;
		case 3:
			character.sprite = Singleton<GameData>.Instance.characterData.CharacterList.Find(x => x.characterID == 3).characterSprite;
			break;
		}
	}
	
	public void SetVelocity(Vector2 velocity)
	{
		rigid.velocity = velocity;
	}
	
	/// <summary>
	/// Restores the shared mass and drag from DataList.
	/// </summary>
	public void ResetRigidbody()
	{
		rigid.mass = DataList.PlayerRigidMass;
		rigid.drag = DataList.PlayerRigidDrag;
	}
	
	/// <summary>
	/// Hides the visuals and disables the collider together, so a hidden avatar cannot be hit or
	/// block others.
	/// </summary>
	public void SetShow(bool isShow)
	{
		characterGroup.SetActive(isShow);
		collide.enabled = isShow;
	}
}

/*
 * Local player's avatar, which moves by flinging. TouchDetection callbacks show an aiming arrow
 * while the finger is held, and on release set a velocity of the clamped drag times force, then
 * report the move to GameplayManager. Each fling starts a cooldown that grows with drag length;
 * Update counts it down and fills the cooldown image. Enemy collisions record a killer and an
 * assist, which Dead passes on, and Respawn resets all of this state.
 */
using UnityEngine;
using UnityEngine.UI;
using Game.UI;
using TalteBex;

public class CharacterControlClient : CharacterControl
{
	public float force;
	public TouchDetection control;
	public TraceCamera traceCamera;
	
	[SerializeField]
	private GameObject objectArrow;
	[SerializeField]
	private Transform transformArrow;
	[SerializeField]
	private SpriteRenderer spriteArrow;
	[SerializeField]
	private Image cooldownImage;
	[SerializeField]
	private Color colorArrowGreen;
	[SerializeField]
	private Color colorArrowRed;
	
	private float cooldownLength;
	private float cooldownMaxTime;
	private float cooldownCurrentTime;
	
	private Vector2 clampVector;
	
	public bool isDead = false;
	
	private PlayerStatus playerKiller = PlayerStatus.None;
	private PlayerStatus playerAssist = PlayerStatus.None;
	
	void Awake()
	{
		// Input stays disabled after wiring until Respawn enables it.
		control.OnTouchDetected = TouchDetect;
		control.OnTouchReleased = TouchRelease;
		control.OnTouchHold = TouchHold;
		SetControl(false);
		SetShow(true);
		isDead = false;
	}
	
	public void SetControl(bool isEnable)
	{
		control.isEnable = isEnable;
	}
	
	private void TouchDetect()
	{
		objectArrow.SetActive(true);
	}
	
	private void TouchRelease(Vector2 velocity)
	{
		// Each release clears the credit, so only hits after the latest release count toward a
		// kill.
		playerKiller = PlayerStatus.None;
		playerAssist = PlayerStatus.None;

		// The drag is capped at length 0.5: a drag of (3, 4) becomes (0.3, 0.4).
		clampVector = Vector2.ClampMagnitude(velocity, 0.5f);
		
		objectArrow.SetActive(false);
		traceCamera.offset = Vector3.zero;

		// A release during cooldown still hides the arrow and clears the credit, but does not
		// launch.
		if(cooldownCurrentTime > 0) return;
		
		// Cooldown is length × 3 + 0.2 seconds: a full 0.5 drag waits 1.7 s, and a tiny one about
		// 0.2 s.
		cooldownLength = (Vector2.Distance(Vector2.zero, clampVector) * 3.0f) + 0.2f;
		cooldownMaxTime = cooldownLength;
		cooldownCurrentTime = cooldownLength;

		SetVelocity(clampVector * force);
		
		Singleton<GameplayManager>.Instance.OnPlayerMove(new Vector2(transform.position.x, transform.position.y), clampVector * force);
	}
	
	private void TouchHold(Vector2 direction)
	{
		clampVector = Vector2.ClampMagnitude(direction, 0.5f);

		// The arrow's length is drag length × 8, so at most 4.
		Vector3 arrowScale = new Vector3(Vector2.Distance(Vector2.zero, clampVector) * 8, 1.0f, 1.0f);
		
		transformArrow.localScale = arrowScale;
		transformArrow.localRotation = Quaternion.Euler(clampVector);
		
		// The angle is 180° from the drag direction: a drag of (0.5, 0) gives 0° + 180 = 180°.
		float arrowDegree = Mathf.Atan2(clampVector.y, clampVector.x) * Mathf.Rad2Deg + 180;
		Quaternion arrowRotation = Quaternion.AngleAxis(arrowDegree, Vector3.forward);
		// A step limit of 360° always reaches the target, so the arrow gets arrowRotation exactly.
		transformArrow.localRotation = Quaternion.RotateTowards(transform.rotation, arrowRotation, 360);
		
		// The camera leads by the same ×8 factor as the arrow.
		traceCamera.offset = clampVector * 8;
		
		// The arrow turns green only once the countdown has gone below zero.
		if(cooldownCurrentTime < 0)
		{
			spriteArrow.color = colorArrowGreen;
		}
		else
		{
			spriteArrow.color = colorArrowRed;
		}
	}

	void Update()
	{
		if(isDead) return;
		// Uses unscaled time, so the countdown ignores Time.timeScale. The value keeps falling
		// below zero, which the checks treat as ready.
		cooldownCurrentTime -= Time.unscaledDeltaTime;

		// Example: with a maximum of 1.7 and 0.85 left, the fill is 1 − 0.5 = 0.5; a negative
		// remainder clamps to full.
		cooldownImage.fillAmount = 1.0f - Mathf.Clamp01(cooldownCurrentTime / cooldownMaxTime);
	}
	
	void OnCollisionEnter2D(Collision2D coll)
	{
		if(coll.gameObject.CompareTag("Wall") == true)
		{
			Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_WallHit);
		}
		if(coll.gameObject.CompareTag("Obstacle") == true)
		{
			Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_WallHit);
		}
		if(coll.gameObject.CompareTag("Enemy") == true)
		{
			traceCamera.SetShake(0.3f, 0.5f);
			Singleton<ParticleEffect>.Instance.ShowHit(coll.contacts[0].point);
			Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_PlayerHit);
			
			// A killer whose player is -1 means none is recorded yet. The first enemy hit becomes
			// the killer, and each later hit overwrites the assist.
			if(playerKiller.player == -1)
			{
				playerKiller = coll.gameObject.GetComponent<CharacterControl>().playerStatus;
			}
			else
			{
				playerAssist = coll.gameObject.GetComponent<CharacterControl>().playerStatus;
			}
		}
	}
	
	public void Respawn()
	{
		isDead = false;
		SetControl(true);
		SetVelocity(Vector2.zero);
		objectArrow.SetActive(false);
		traceCamera.offset = Vector3.zero;
		// A fresh spawn must wait 0.5 s before its first fling, and starts with no killer or assist.
		cooldownMaxTime = 0.5f;
		cooldownCurrentTime = 0.5f;
		playerKiller = PlayerStatus.None;
		playerAssist = PlayerStatus.None;
		SetShow(true);

		Singleton<GameplayManager>.Instance.OnPlayerSpawn(new Vector2(transform.position.x, transform.position.y));
		Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Spawn);
	}
	
	/// <summary>
	/// Freezes and hides the avatar, then reports the recorded killer and assist. Update does
	/// nothing while isDead is set.
	/// </summary>
	public void Dead()
	{
		isDead = true;
		SetControl(false);
		SetVelocity(Vector2.zero);
		objectArrow.SetActive(false);
		traceCamera.offset = Vector3.zero;
		SetShow(false);

		Singleton<GameplayManager>.Instance.OnPlayerDied(playerKiller, playerAssist);
		Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Dead);
	}
}

/*
 * Scene singleton holding lobby and game flags plus character and stage data; it registers itself
 * in Awake.
 */
using UnityEngine;
using TalteBex;

public class GameData : JalnovexBehaviour
{
	public bool isInLobby = false;
	public bool isInGame = false;
	public CharacterData characterData;
	public StageData stageData;
	void Awake()
	{
		Singleton<GameData>.Instance = this;
	}
}

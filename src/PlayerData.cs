/*
 * Holds the room's player statuses and scores and turns server status updates into scene
 * transitions. UpdatePlayerStatus replaces the whole list. In the lobby it refreshes the lobby UI
 * and, once every seat is ready, picks the first stage and launches gameplay. In game, once every
 * seat has started, it flags the UI and starts the match if the UI countdown has already finished.
 * isServerReady and isServerStart are set against each other so each transition fires once per
 * cycle.
 */
using System.Collections.Generic;
using UnityEngine;
using Game.UI;
using TalteBex;

public struct PlayerStatus
{
	public int player;
	public int characterID;
	public bool isReady;
	public bool isStart;
	public bool isClient;
	
    public static PlayerStatus None
    {
        get 
        {
            // Uses -1 for player and characterID so it matches no real seat; the other fields stay
            // false.
            return new PlayerStatus() { player = -1, characterID = -1 };
        }
    }

	public override string ToString()
	{
		return string.Format("player:{0}|characterID:{1}|isReady:{2}|isStart:{3}|isClient:{4}",player,characterID,isReady,isStart,isClient);
	} 
}

public class PlayerData : JalnovexBehaviour 
{
	public bool isServerReady;
	public bool isServerStart;
	[HideInInspector] public StageProperty stageProperty;
	public List<PlayerStatus> playerStatus = new List<PlayerStatus>();
	public List<GameplayScore> gameScore = new List<GameplayScore>();

	private void Awake()
	{
		Singleton<PlayerData>.Instance = this;
	}
	
	public void UpdatePlayerStatus(PlayerStatus[] player)
	{
		playerStatus = new List<PlayerStatus>(player);
		if(Singleton<GameData>.Instance.isInLobby) 
		{
			Singleton<UserInterfaceManager>.Instance.ToggleLobbyUpdate();
			if(IsLobbyReady())
			{
				if(!isServerReady)
				{
					isServerReady = true;
					isServerStart = false;
					stageProperty = Singleton<GameData>.Instance.stageData.StageList[0];
					Singleton<UserInterfaceManager>.Instance.LaunchToGameplay();
				}
			}
		}
        if(Singleton<GameData>.Instance.isInGame)
        {
            if (IsLobbyStart())
            {
                if (!isServerStart)
                {
                    isServerReady = false;
                    isServerStart = true;
					// If the countdown has not finished yet, only this flag is set here.
					Singleton<UserInterfaceManager>.Instance.isReceiveStartFromServer = true;
					if(Singleton<UserInterfaceManager>.Instance.isFinishCountdown)
					{
						Singleton<UserInterfaceManager>.Instance.StartTheGame();
					}
                }
            }
        }
    }

	public PlayerStatus GetStatus(int player)
	{
		// List.Find returns default(PlayerStatus) when no seat matches, which reads as player 0
		// with characterID 0.
		return playerStatus.Find(x => x.player == player);
	}

	public bool IsLobbyReady()
	{
		// Checks the first ROOM_MAX_PLAYER entries by index, so the list must hold at least that
		// many.
		for (int i = 0; i < GGJConst.ROOM_MAX_PLAYER; i++)
		{
			if(!playerStatus[i].isReady)
			{
				return false;
			}
		}
		return true;
	}

	public bool IsLobbyStart()
	{
		for (int i = 0; i < GGJConst.ROOM_MAX_PLAYER; i++)
		{
			if (!playerStatus[i].isStart)
			{
				return false;
			}
		}
		return true;
	}
}

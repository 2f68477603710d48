using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace Game.UI
{
	/// <summary>
	/// The screen manager of each scene: it leads the player from screen to screen and scene to
	/// scene, and sends the requests that the screens' buttons stand for.
	/// </summary>
	public class UserInterfaceManager : TalteBex.JalnovexBehaviour
	{
		private static int animating;

		/// <summary>
		/// Windows overlap (the four result rows animate at once), so this holds while any
		/// StartAnimate has no StopAnimate yet.
		/// </summary>
		public static bool IsAnimating { get { return animating > 0; } }

		public static void StartAnimate()
		{
			animating++;
		}

		public static void StopAnimate()
		{
			animating--;
		}

		public GameUIIntro uiIntro;
		public GameUIStart uiStart;
		public GameUIServerModal uiServerModal;
		public GameUILobby uiLobby;
		public GameUIInGame uiInGame;
		public GameUIKillPopup uiKillPopup;
		public GameUIPhaseTrigger uiPhaseTrigger;
		public GameUIResult uiResult;

		public bool isReceiveStartFromServer;
		public bool isFinishCountdown;

		private void Awake()
		{
			Singleton<UserInterfaceManager>.Instance = this;
		}

		public void ShowIntroAndChangeScene()
		{
			uiIntro.Trigger(delegate() { SceneManager.LoadScene(1); });
		}

		public void ShowStartMenu()
		{
			uiStart.Show();
		}

		public void StartAndLoginToServer()
		{
			uiStart.Hide();
			uiServerModal.UpdateStatus("Connecting to server...");
			uiServerModal.Show();
			Singleton<CoreNetwork>.Instance.GGJ_LoginRequest();
		}

		public void ServerModalStatusFindingPlayRoom()
		{
			uiServerModal.UpdateStatus("Finding play room...");
		}

		public void ShowLobby()
		{
			uiServerModal.Hide();
			Singleton<GameData>.Instance.isInLobby = true;
			uiLobby.Show();
			ToggleLobbyUpdate();
		}

		public void ToggleLobbyUpdate()
		{
			uiLobby.UpdatePlayerStatus(Singleton<PlayerData>.Instance.playerStatus.ToArray());
			uiLobby.ToggleActiveButton(true);
		}

		/// <summary>
		/// The buttons stay off until the room update that carries the new value.
		/// </summary>
		public void ToggleLobbyReady()
		{
			uiLobby.ToggleActiveButton(false);
			PlayerStatus own = Singleton<PlayerData>.Instance.playerStatus.Find(x => x.isClient);
			Singleton<CoreNetwork>.Instance.GGJ_ReadyRequest(!own.isReady);
		}

		public void LeaveLobby()
		{
			Singleton<CoreNetwork>.Instance.GGJ_LeaveRoomRequest();
			Singleton<GameData>.Instance.isInLobby = false;
			uiLobby.Hide(delegate() { uiStart.Show(); });
		}

		public void LaunchToGameplay()
		{
			Singleton<GameData>.Instance.isInLobby = false;
			Singleton<GameData>.Instance.isInGame = true;
			uiLobby.Hide(delegate() { SceneManager.LoadScene(2); });
		}

		/// <summary>
		/// The game starts when both the Ready/Fight banner has ended and every seat has started,
		/// whichever comes last.
		/// </summary>
		public void ShowPhaseStart()
		{
			uiInGame.UpdateTimer(DataList.Gameplay_MaxTime);
			uiInGame.Show();
			Singleton<CoreNetwork>.Instance.GGJ_StartRequest();
			uiPhaseTrigger.TriggerStart(delegate()
			{
				isFinishCountdown = true;
				if (isReceiveStartFromServer)
					StartTheGame();
			});
		}

		public void StartTheGame()
		{
			Singleton<GameplayManager>.Instance.StartGame();
		}

		public void EndTheGame()
		{
			Singleton<CoreNetwork>.Instance.GGJ_GameScoreRequest();
			uiPhaseTrigger.TriggerEnd(ShowResult);
		}

		private void ShowResult()
		{
			// Every score response adds four entries, so this match's scores are the last four.
			List<GameplayScore> scores = Singleton<PlayerData>.Instance.gameScore;
			uiInGame.Hide();
			uiResult.UpdatePlayerStatus(Singleton<PlayerData>.Instance.playerStatus.ToArray(), scores.GetRange(scores.Count - GGJConst.ROOM_MAX_PLAYER, GGJConst.ROOM_MAX_PLAYER).ToArray());
			uiResult.Show();
		}

		public void BackToStart()
		{
			Singleton<CoreNetwork>.Instance.GGJ_LeaveRoomRequest();
			Singleton<GameData>.Instance.isInGame = false;
			SceneManager.LoadScene(1);
		}
	}
}

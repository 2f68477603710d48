using UnityEngine;
using UnityEngine.SceneManagement;
using Game.UI;

public class SceneController : TalteBex.JalnovexBehaviour 
{
	private void Start()
	{
		// Unity does not send OnLevelWasLoaded for the scene active at startup, so Start calls it
		// once directly.
		OnLevelWasLoaded(SceneManager.GetActiveScene().buildIndex);
	}

	private void OnLevelWasLoaded(int level)
	{
		// Build index 0 is the intro, 1 the start menu with the title music, and 2 gameplay with
		// the battle music. Other indices do nothing.
		switch (level)
		{
			case 0:
				Singleton<UserInterfaceManager>.Instance.ShowIntroAndChangeScene();
				break;
			case 1:
				Singleton<UserInterfaceManager>.Instance.ShowStartMenu();
				Singleton<SoundManager>.Instance.PlayBGM(DataList.SoundBGM_Title);
				break;
			case 2:
				Singleton<UserInterfaceManager>.Instance.ShowPhaseStart();
				Singleton<SoundManager>.Instance.PlayBGM(DataList.SoundBGM_Battle);
				break;
			default:
				break;
		}
	}
}

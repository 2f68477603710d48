/*
 * Shows a short kill popup with up to three portraits, for killer, karma and assist. Trigger hides
 * each group whose player is -1; otherwise it sets the group's character sprite and
 * player-coloured background. It then plays a sequence that slides the group left, holds it, and
 * slides it back before hiding the root and running the stored callback.
 */
#pragma warning disable 0649

using DG.Tweening;
using UnityEngine;
using TalteBex;

public class KillPopupElement : JalnovexBehaviour
{
	/// <summary>
	/// Public, so other code can see whether a popup is up. The sequence clears it at 2.4 s.
	/// </summary>
	public bool isShowing;
	[SerializeField] GameObject groupKiller;
	[SerializeField] GameObject groupKarma;
	[SerializeField] GameObject groupAssist;
	[SerializeField] UISprite spriteCharacterKiller;
	[SerializeField] UISprite spriteBackgroundKiller;
	[SerializeField] UISprite spriteCharacterKarma;
	[SerializeField] UISprite spriteBackgroundKarma;
	[SerializeField] UISprite spriteCharacterAssist;
	[SerializeField] UISprite spriteBackgroundAssist;

	System.Action triggerCallback;

    [Header("UI")]
    [SerializeField] GameObject     uiRoot;
    [SerializeField] Transform      group;
    Sequence show;

    public void Trigger(PlayerStatus killer, PlayerStatus karma, PlayerStatus assist, System.Action callback = null)
    {
		// Triggers arriving while a popup is up, even in the same frame, are dropped, together with
		// their callback.
		if (isShowing) return;
		isShowing = true;
		
		triggerCallback = callback;
		
		if (killer.player == -1)
		{
			groupKiller.SetActive(false);
		}
		else
		{
			groupKiller.SetActive(true);
			SetCharacter(spriteCharacterKiller, killer.characterID);
			SetBackground(spriteBackgroundKiller, killer.player);
		}

		if (karma.player == -1)
		{
			groupKarma.SetActive(false);
		}
		else
		{
			groupKarma.SetActive(true);
			SetCharacter(spriteCharacterKarma, karma.characterID);
			SetBackground(spriteBackgroundKarma, karma.player);
		}

		if (assist.player == -1)
		{
			groupAssist.SetActive(false);
		}
		else
		{
			groupAssist.SetActive(true);
			SetCharacter(spriteCharacterAssist, assist.characterID);
			SetBackground(spriteBackgroundAssist, assist.player);
		}

        TweenTrigger();
    }

    public void SetCharacter(UISprite sprite, int character)
    {
        // IDs outside 0 to 3 leave the sprite name unchanged.
        switch (character)
        {
            case 0: sprite.spriteName = DataList.CharacterWarrior; break;
            case 1: sprite.spriteName = DataList.CharacterArcher; break;
            case 2: sprite.spriteName = DataList.CharacterMagician; break;
            case 3: sprite.spriteName = DataList.CharacterRogue; break;
        }
    }

	void SetBackground(UISprite sprite, int player)
	{
		// Unknown player indexes fall back to the first player colour, so the background is always
		// set.
		switch (player)
		{
			case 0: sprite.color = DataList.PlayerColor1; break;
			case 1: sprite.color = DataList.PlayerColor2; break;
			case 2: sprite.color = DataList.PlayerColor3; break;
			case 3: sprite.color = DataList.PlayerColor4; break;
			default: sprite.color = DataList.PlayerColor1; break;
		}
	}

    void TweenTrigger()
    {
        // Reset to the origin before the sequence is built, so each popup slides from the same
        // place.
        group.localPosition = new Vector3(0, 0, 0);
        show = DOTween.Sequence();
        show.InsertCallback(0, () => {
            uiRoot.SetActive(true);
        });
        // Slides 160 left in 0.2 s, holds for 2 s, then slides back between 2.2 and 2.4 s. The
        // flag clears and the root hides at 2.4 s, and the callback runs 0.1 s later at 2.5 s.
        show.Insert(0, group.DOLocalMove(new Vector3(-160, 0, 0), 0.2f).SetEase(Ease.OutExpo));
        show.Insert(2.2f, group.DOLocalMove(new Vector3(0, 0, 0), 0.2f).SetEase(Ease.InExpo));
		show.InsertCallback(2.4f, () => {
			isShowing = false;
		});
        show.InsertCallback(2.4f, () => {
            uiRoot.SetActive(false);
        });
		show.InsertCallback(2.5f, () => {
			if (triggerCallback != null)
				triggerCallback();
		});
        show.PlayForward();
    }
}

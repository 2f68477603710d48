/*
 * Shows the end-of-match results. UpdatePlayerStatus fills each result slot with a status and a
 * score and starts that slot's own tween. Show and Hide toggle the root immediately and run the
 * callback before returning.
 */
#pragma warning disable 0649

using System;
using DG.Tweening;
using UnityEngine;
using TalteBex;
using Game.UI;

public class GameUIResult : JalnovexBehaviour
{
	Action uiCallback;
	bool isShowing;

    [SerializeField] PlayerResultElement[]     players;

	[Header("Animation")]
	[SerializeField] GameObject      uiRoot;
	[SerializeField] Transform       uiGroup;

	public void Show(Action callback = null)
	{
		if (isShowing) return;
		isShowing = true;
		uiCallback = callback;
		TweenShow();
	}

	public void Hide(Action callback = null)
	{
		if (!isShowing) return;
		isShowing = false;
		uiCallback = callback;
		TweenHide();
	}
    
    public void UpdatePlayerStatus(PlayerStatus[] status, GameplayScore[] score)
    {
        // status, score and players are read at the same index, so score and players must hold at
        // least status.Length entries.
        for (int i = 0; i < status.Length; i++)
        {
            players[i].Set(status[i]);
            players[i].SetScore(score[i]);
            players[i].PlayTween();
        }
    }

	public void OnButtonContinuePressed()
	{
        // Continue returns to the start screen and is ignored while an animation runs.
        if (UserInterfaceManager.IsAnimating)
            return;
		Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Button);
        Singleton<UserInterfaceManager>.Instance.BackToStart();
	}

	void TweenShow()
	{
        uiRoot.SetActive(true);
		if (uiCallback != null)
			uiCallback();
	}

	void TweenHide()
	{
        uiRoot.SetActive(false);
		if (uiCallback != null)
			uiCallback();
	}
}

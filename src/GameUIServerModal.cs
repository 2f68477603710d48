/*
 * A modal that shows or hides its root immediately and displays a status message. The isShowing
 * flag makes repeated Show or Hide calls do nothing.
 */
#pragma warning disable 0649

using DG.Tweening;
using UnityEngine;
using TalteBex;
using Game.UI;

public class GameUIServerModal : JalnovexBehaviour
{
    bool isShowing;

    [SerializeField] UILabel labelStatus;

	[Header("Animation")]
	[SerializeField] GameObject      uiRoot;
	[SerializeField] Transform       uiGroup;

    public void Show()
    {
        if (isShowing) return;
        isShowing = true;
        TweenShow();
    }

    public void Hide()
    {
        if (!isShowing) return;
        isShowing = false;
        TweenHide();
    }

    public void UpdateStatus(string message)
    {
        // The text can be updated whether or not the modal is showing.
        labelStatus.text = message;
    }

	void TweenShow()
	{
        uiRoot.SetActive(true);
	}

	void TweenHide()
	{
        uiRoot.SetActive(false);
	}
}

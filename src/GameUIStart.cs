/*
 * Animates the title screen. Show drops the logo in from above while shrinking it to normal size,
 * then raises the start button. Hide sends both off screen before deactivating the root. Show and
 * Hide use the same flag-and-callback pattern as the other panels. The start handler ignores
 * presses during animations, then asks UserInterfaceManager to start and log in.
 */
#pragma warning disable 0649

using System;
using DG.Tweening;
using UnityEngine;
using TalteBex;
using Game.UI;

public class GameUIStart : JalnovexBehaviour
{
    Action uiCallback;
    bool isShowing;

    [Header("Tween")]
    [SerializeField] GameObject      tweenRoot;
    [SerializeField] Transform       tweenLogo;
    [SerializeField] Transform       tweenButton;
    Sequence tweenShow;
    Sequence tweenHide;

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

    public void OnButtonStartPressed()
    {
        if (UserInterfaceManager.IsAnimating)
            return;
        Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Button);
        Singleton<UserInterfaceManager>.Instance.StartAndLoginToServer();
    }

    void TweenShow()
    {
        tweenShow = DOTween.Sequence();
        tweenShow.InsertCallback(0.0f, () => {
            UserInterfaceManager.StartAnimate();
            // Off-screen start: the logo is at y=640 and double scale, and the button is at
            // y=-480. The root is activated only after these are set.
            tweenLogo.transform.localPosition = new Vector3(0, 640, 0);
            tweenLogo.transform.localScale = new Vector3(2, 2, 2);
            tweenButton.transform.localPosition = new Vector3(0, -480, 0);
            tweenRoot.SetActive(true);
        });
        // The logo moves and shrinks together from 0.5 s to 1.0 s. The button then rises to y=-192
        // from 1.0 s to 1.2 s, and the sequence ends at 1.5 s.
        tweenShow.Insert(0.5f, tweenLogo.DOLocalMove(new Vector3(0, 96, 0), 0.5f).SetEase(Ease.InExpo));
        tweenShow.Insert(0.5f, tweenLogo.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InExpo));
        tweenShow.Insert(1.0f, tweenButton.DOLocalMove(new Vector3(0, -192, 0), 0.2f).SetEase(Ease.InExpo));
        tweenShow.InsertCallback(1.5f, () => {
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenShow.PlayForward();
    }

    void TweenHide()
    {
        tweenHide = DOTween.Sequence();
        tweenHide.InsertCallback(0.0f, () => {
            UserInterfaceManager.StartAnimate();
            // Positions are forced to the layout Show ends in, so the exit moves always start from
            // y=96 and y=-192.
            tweenLogo.transform.localPosition = new Vector3(0, 96, 0);
            tweenLogo.transform.localScale = new Vector3(1, 1, 1);
            tweenButton.transform.localPosition = new Vector3(0, -192, 0);
        });
        tweenHide.Insert(0.5f, tweenLogo.DOLocalMove(new Vector3(0, 640, 0), 0.3f).SetEase(Ease.InExpo));
        tweenHide.Insert(0.5f, tweenButton.DOLocalMove(new Vector3(0, -480, 0), 0.3f).SetEase(Ease.InExpo));
        tweenHide.InsertCallback(1, () => {
            tweenRoot.SetActive(false);
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenHide.PlayForward();
    }
}

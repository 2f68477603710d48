/*
 * Drives the lobby panel. Show and Hide play DOTween sequences that drop the four player groups
 * and the confirm button into place or push them off screen. UpdatePlayerStatus fills the player
 * slots and picks whether the local client sees the Ready or the Cancel button. An isShowing flag
 * makes repeated calls in the same state do nothing, and each sequence runs the stored callback at
 * its one-second mark. Each sequence brackets its work with UserInterfaceManager.StartAnimate and
 * StopAnimate, and both button handlers ignore presses while that animating state holds.
 */
#pragma warning disable 0649

using System;
using DG.Tweening;
using UnityEngine;
using TalteBex;
using Game.UI;

public class GameUILobby : JalnovexBehaviour
{
    /// <summary>
    /// Callback from the latest Show or Hide call. It is read only when that call's sequence fires
    /// its final callback, and it may be null.
    /// </summary>
    Action uiCallback;
    bool isShowing;

    [SerializeField] GameObject       objectButtonReady;
    [SerializeField] GameObject       objectButtonCancel;
    [SerializeField] UIButton         buttonReady;
    [SerializeField] UIButton         buttonCancel;
    [SerializeField] PlayerSelectElement[] players;

    [Header("Animation")]
	[SerializeField] GameObject uiRootCenter;
	[SerializeField] GameObject uiRootTopRight;
	[SerializeField] Transform  groupPlayer1;
	[SerializeField] Transform  groupPlayer2;
	[SerializeField] Transform  groupPlayer3;
	[SerializeField] Transform  groupPlayer4;
    [SerializeField] Transform  buttonCofirm;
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

    public void UpdatePlayerStatus(PlayerStatus[] status)
    {
        // Slots are matched to status by index, so status must not be longer than players. Slots
        // beyond status.Length keep their previous contents.
        for (int i = 0; i < status.Length; i++)
        {
            players[i].Set(status[i]);
            // Only the entry flagged as the local client drives the buttons: a ready client sees
            // Cancel and an unready one sees Ready. If several entries are flagged, the last one
            // wins; if none are, the buttons stay as they were.
            if (status[i].isClient)
            {
                if (status[i].isReady)
                {
                    objectButtonReady.SetActive(false);
                    objectButtonCancel.SetActive(true);
                }
                else
                {
                    objectButtonReady.SetActive(true);
                    objectButtonCancel.SetActive(false);
                }
            }
        }
    }

    public void ToggleActiveButton(bool isActive)
    {
        buttonReady.isEnabled = isActive;
        buttonCancel.isEnabled = isActive;
    }

    public void OnButtonClosePressed()
    {
        // IsAnimating is the shared state the tweens raise through StartAnimate, so a press during
        // any such animation is ignored without a sound.
        if (UserInterfaceManager.IsAnimating)
            return;
        Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Button);
        Singleton<UserInterfaceManager>.Instance.LeaveLobby();
    }

    public void OnButtonToggleReadyPressed()
    {
        if (UserInterfaceManager.IsAnimating)
            return;
        Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Button);
        Singleton<UserInterfaceManager>.Instance.ToggleLobbyReady();
    }

    void TweenShow()
    {
        const int enterHeight = 640;
        const int finalHeight = -16;
        const int buttonHeight = 0;
        tweenShow = DOTween.Sequence();
        // Starting positions are applied inside the sequence at time 0. The roots are activated
        // only after that, so the groups appear already above the view at y=640.
        tweenShow.InsertCallback(0, () => {
            UserInterfaceManager.StartAnimate();
            groupPlayer1.localPosition = new Vector3(-384, enterHeight, 0);
            groupPlayer2.localPosition = new Vector3(-128, enterHeight, 0);
            groupPlayer3.localPosition = new Vector3(128, enterHeight, 0);
            groupPlayer4.localPosition = new Vector3(384, enterHeight, 0);
            buttonCofirm.localPosition = new Vector3(0, -260, 0);
            uiRootCenter.SetActive(true);
            uiRootTopRight.SetActive(true);
        });
        // Groups start 0.1 s apart and each falls for 0.2 s, so group 4 lands at 0.6 s. The button
        // rises from -260 to 0 between 0.5 and 0.8 s.
        tweenShow.Insert(0.1f, groupPlayer1.DOLocalMove(new Vector3(-384, finalHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenShow.Insert(0.2f, groupPlayer2.DOLocalMove(new Vector3(-128, finalHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenShow.Insert(0.3f, groupPlayer3.DOLocalMove(new Vector3(128, finalHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenShow.Insert(0.4f, groupPlayer4.DOLocalMove(new Vector3(384, finalHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenShow.Insert(0.5f, buttonCofirm.DOLocalMove(new Vector3(0, buttonHeight, 0), 0.3f).SetEase(Ease.InExpo));
        tweenShow.InsertCallback(1, () => {
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenShow.PlayForward();
    }

    void TweenHide()
    {
        const int enterHeight = 640;
        const int finalHeight = -16;
        const int buttonHeight = 0;
        tweenHide = DOTween.Sequence();
        tweenHide.InsertCallback(0, () => {
            UserInterfaceManager.StartAnimate();
            groupPlayer1.localPosition = new Vector3(-384, finalHeight, 0);
            groupPlayer2.localPosition = new Vector3(-128, finalHeight, 0);
            groupPlayer3.localPosition = new Vector3(128, finalHeight, 0);
            groupPlayer4.localPosition = new Vector3(384, finalHeight, 0);
            buttonCofirm.localPosition = new Vector3(0, buttonHeight, 0);
        });
        // Groups leave downward to -enterHeight (-640), the opposite side from where they entered,
        // with the same 0.1 s stagger. The roots are deactivated only at 1 s, after every move has
        // finished.
        tweenHide.Insert(0.1f, groupPlayer1.DOLocalMove(new Vector3(-384, -enterHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenHide.Insert(0.2f, groupPlayer2.DOLocalMove(new Vector3(-128, -enterHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenHide.Insert(0.3f, groupPlayer3.DOLocalMove(new Vector3(128, -enterHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenHide.Insert(0.4f, groupPlayer4.DOLocalMove(new Vector3(384, -enterHeight, 0), 0.2f).SetEase(Ease.InExpo));
        tweenHide.Insert(0.5f, buttonCofirm.DOLocalMove(new Vector3(0, -260, 0), 0.3f).SetEase(Ease.InExpo));
        tweenHide.InsertCallback(1, () => {
            uiRootCenter.SetActive(false);
            uiRootTopRight.SetActive(false);
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenHide.PlayForward();
    }
}

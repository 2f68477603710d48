/*
 * In-game HUD. Show and Hide each build a DOTween sequence that slides uiGroup between y = 92 and
 * y = 0 over 0.3 s, starting at 0.1 s. Each sequence is bracketed by
 * UserInterfaceManager.StartAnimate and StopAnimate, and the stored callback fires at 0.5 s.
 * isShowing turns a repeated Show or Hide into a no-op, which also drops its callback. UpdateTimer
 * renders seconds as mm:ss.
 */
using System;
using DG.Tweening;
using Game.UI;
using TalteBex;
using UnityEngine;

public class GameUIInGame : JalnovexBehaviour
{
	private Action		uiCallback;
	private bool 		isShowing = false;
	
	[SerializeField]
	private UILabel labelTimer;
	
	#region Animation
	[Header("Animation")]
	[SerializeField] private GameObject			uiRoot;
	[SerializeField] private Transform			uiGroup;
	private Sequence 				tweenShow;
	private Sequence				tweenHide;
	#endregion
	
	public void Show(Action callback = null)
	{
		if(isShowing) return;
		isShowing = true;
		uiCallback = callback;
		TweenShow();
	}
	
	public void Hide(Action callback = null)
	{
		if(!isShowing) return;
		isShowing = false;
		uiCallback = callback;
		TweenHide();
	}
	
	public void UpdateTimer(int sec)
	{
		// Negative values show 00:00. Minutes wraps at each hour: 95 gives "01:35", but 3700 gives
		// "01:40".
		TimeSpan timer = TimeSpan.FromSeconds(sec < 0 ? 0 : sec);
		labelTimer.text = string.Format("{0:D2}:{1:D2}", timer.Minutes, timer.Seconds);
	}
	
	public void OnButtonMenuPressed()
	{
		// Ignored while any UI animation runs; otherwise it only plays the button sound.
		if(UserInterfaceManager.IsAnimating) return;
		Singleton<SoundManager>.Instance.PlaySFX(DataList.SoundSFX_Button);
	}
	
	private void TweenShow()
	{
		tweenShow = DOTween.Sequence();
		tweenShow.InsertCallback(0.0f, delegate() {
			UserInterfaceManager.StartAnimate();
			uiGroup.localPosition = new Vector3(0.0f, 92.0f, 0.0f);
			uiRoot.SetActive(true);
		});
		tweenShow.Insert(0.1f, uiGroup.DOLocalMove(new Vector3(0.0f, 0.0f, 0.0f), 0.3f, false).SetEase(Ease.InExpo));
		// Fires after the move, which ends at 0.4 s.
		tweenShow.InsertCallback(0.5f, delegate() {
			UserInterfaceManager.StopAnimate();
			if(uiCallback != null) uiCallback();
		});
		tweenShow.PlayForward();
	}
	
	private void TweenHide()
	{
		tweenHide = DOTween.Sequence();
		tweenHide.InsertCallback(0.0f, delegate() {
			UserInterfaceManager.StartAnimate();
			uiGroup.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		});
		tweenHide.Insert(0.1f, uiGroup.DOLocalMove(new Vector3(0.0f, 92.0f, 0.0f), 0.3f, false).SetEase(Ease.InExpo));
		tweenHide.InsertCallback(0.5f, delegate() {
			// The root is deactivated only after the slide-out completes.
			uiRoot.SetActive(false);
			UserInterfaceManager.StopAnimate();
			if(uiCallback != null) uiCallback();
		});
		tweenHide.PlayForward();
	}
}

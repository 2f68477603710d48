/*
 * Logo intro. Trigger builds a 2.5 s DOTween sequence that activates the root, then fades the logo
 * image in at 0.5 s and out at 1.0 s, then the text in at 1.5 s and out at 2.0 s. Each fade is 0.2
 * s and linear. At the end the root is hidden, the animating flag is cleared and the callback
 * runs. isShowing spans the sequence, so a Trigger during playback is ignored along with its
 * callback.
 */
using System;
using DG.Tweening;
using Game.UI;
using TalteBex;
using UnityEngine;

public class GameUIIntro : JalnovexBehaviour
{
	private Action		uiCallback;
	private bool		isShowing;

	#region Animation
	[Header("Tween")]
	[SerializeField] private GameObject			tweenRoot;
	[SerializeField] private Transform			tweenLogoImage;
	[SerializeField] private Transform			tweenLogoText;
	[SerializeField] private UI2DSprite			tweenLogoImageSprite;
	[SerializeField] private UI2DSprite			tweenLogoTextSprite;
	private Sequence				tweenTrigger;
	#endregion	
	
	public void Trigger(Action callback = null)
	{
		if(isShowing) return;
		uiCallback = callback;
		TweenTrigger();
	}
	
	private void TweenTrigger()
	{
		tweenTrigger = DOTween.Sequence();
		tweenTrigger.InsertCallback(0.0f, delegate() 
		{
			UserInterfaceManager.StartAnimate();
			isShowing = true;
			// Both alphas are zeroed before the root is activated, so neither sprite appears at
			// full opacity first.
			tweenLogoImageSprite.alpha = 0.0f;
			tweenLogoTextSprite.alpha = 0.0f;
			tweenRoot.SetActive(true);
		});
		
		// UI2DSprite alpha is tweened through getter and setter delegates; each fade starts from
		// whatever value alpha holds at that moment.
		tweenTrigger.Insert(0.5f, DOTween.To(
			delegate { return tweenLogoImageSprite.alpha; },
			delegate(float x) { tweenLogoImageSprite.alpha = x; },
			1.0f, 0.2f).SetEase(Ease.Linear));
		
		tweenTrigger.Insert(1.0f, DOTween.To(
			delegate { return tweenLogoImageSprite.alpha; },
			delegate(float x) { tweenLogoImageSprite.alpha = x; },
			0.0f, 0.2f).SetEase(Ease.Linear));
		
		tweenTrigger.Insert(1.5f, DOTween.To(
			delegate { return tweenLogoTextSprite.alpha; },
			delegate(float x) { tweenLogoTextSprite.alpha = x; },
			1.0f, 0.2f).SetEase(Ease.Linear));
		
		tweenTrigger.Insert(2.0f, DOTween.To(
			delegate { return tweenLogoTextSprite.alpha; },
			delegate(float x) { tweenLogoTextSprite.alpha = x; },
			0.0f, 0.2f).SetEase(Ease.Linear));
		
		tweenTrigger.InsertCallback(2.5f, delegate() 
		{
			tweenRoot.SetActive(false);
			isShowing = false;
			UserInterfaceManager.StopAnimate();
			if(uiCallback != null) uiCallback();
		});
		
		tweenTrigger.PlayForward();
	}
}

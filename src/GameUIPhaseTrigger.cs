/*
 * Plays the round-start and round-end banners as DOTween sequences under one shared root.
 * TriggerStart shows a bouncing Ready banner followed by a Fight banner, and TriggerEnd shows a
 * Time Up banner. Each trigger has its own busy flag, set in its sequence's first callback and
 * cleared in the last one. Both triggers share one callback field, which is read at the end of
 * whichever sequence runs. Both sequences hold UserInterfaceManager's animating state for their
 * full length.
 */
#pragma warning disable 0649

using System;
using DG.Tweening;
using UnityEngine;
using TalteBex;
using Game.UI;

public class GameUIPhaseTrigger : JalnovexBehaviour
{
    Action uiCallback;
    bool isShowingStart;
    bool isShowingEnd;

    [Header("Tween")]
    [SerializeField] GameObject      tweenRoot;
    [SerializeField] GameObject      objectReady;
    [SerializeField] GameObject      objectFight;
    [SerializeField] GameObject      objectTimeUp;
    [SerializeField] Transform       transformReady;
    [SerializeField] Transform       transformFight;
    [SerializeField] Transform       transformTimeUp;
    Sequence tweenTriggerStart;
    Sequence tweenTriggerEnd;

    public void TriggerStart(Action callback = null)
    {
        // The busy flag is set by the sequence's first callback, not here.
        if (isShowingStart) return;
        uiCallback = callback;
        TweenTriggerStart();
    }

    public void TriggerEnd(Action callback = null)
    {
        if (isShowingEnd) return;
        uiCallback = callback;
        TweenTriggerEnd();
    }

    void TweenTriggerStart()
    {
        tweenTriggerStart = DOTween.Sequence();
        tweenTriggerStart.InsertCallback(0, () => {
            UserInterfaceManager.StartAnimate();
            isShowingStart = true;
            objectReady.SetActive(false);
            objectFight.SetActive(false);
            // Ready starts 640 above centre at zero scale. Fight starts 120 above centre at 1.5x
            // scale, so it shrinks and drops onto centre.
            transformReady.localPosition = new Vector3(0, 640, 0);
            transformReady.localScale = new Vector3(0, 0, 0);
            transformFight.localPosition = new Vector3(0, 120, 0);
            transformFight.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            tweenRoot.SetActive(true);
        });
        tweenTriggerStart.InsertCallback(0.5f, () => {
            objectReady.SetActive(true);
        });
        // Ready moves and grows together from 0.5 s to 2.0 s with a bounce ease, then rests until
        // it is hidden at 3 s.
        tweenTriggerStart.Insert(0.5f, transformReady.DOLocalMove(new Vector3(0, 0, 0), 1.5f).SetEase(Ease.OutBounce));
        tweenTriggerStart.Insert(0.5f, transformReady.DOScale(new Vector3(1, 1, 1), 1.5f).SetEase(Ease.OutBounce));
        tweenTriggerStart.InsertCallback(3, () => {
            objectReady.SetActive(false);
        });
        tweenTriggerStart.InsertCallback(3, () => {
            objectFight.SetActive(true);
        });
        // Fight animates for 0.5 s from 3 s and settles at 3.5 s. It stays visible until it and
        // the root are hidden at 5 s.
        tweenTriggerStart.Insert(3.0f, transformFight.DOLocalMove(new Vector3(0, 0, 0), 0.5f).SetEase(Ease.InQuint));
        tweenTriggerStart.Insert(3.0f, transformFight.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InQuint));
        tweenTriggerStart.InsertCallback(5, () => {
            objectFight.SetActive(false);
        });
        tweenTriggerStart.InsertCallback(5, () => {
            tweenRoot.SetActive(false);
            isShowingStart = false;
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenTriggerStart.PlayForward();
    }

    void TweenTriggerEnd()
    {
        tweenTriggerEnd = DOTween.Sequence();
        tweenTriggerEnd.InsertCallback(0, () => {
            UserInterfaceManager.StartAnimate();
            isShowingEnd = true;
            objectTimeUp.SetActive(false);
            transformTimeUp.localScale = new Vector3(0, 0, 0);
            tweenRoot.SetActive(true);
        });
        tweenTriggerEnd.InsertCallback(0.5f, () => {
            objectTimeUp.SetActive(true);
        });
        // Time Up only scales, growing from zero at 0.5 s to full size at 1.5 s, with no movement.
        tweenTriggerEnd.Insert(0.5f, transformTimeUp.DOScale(new Vector3(1, 1, 1), 1.0f).SetEase(Ease.OutElastic));
        tweenTriggerEnd.InsertCallback(3, () => {
            objectTimeUp.SetActive(false);
        });
        tweenTriggerEnd.InsertCallback(3, () => {
            tweenRoot.SetActive(false);
            isShowingEnd = false;
            UserInterfaceManager.StopAnimate();
            if (uiCallback != null)
                uiCallback();
        });
        tweenTriggerEnd.PlayForward();
    }
}

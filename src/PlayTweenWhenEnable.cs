/*
 * Restarts the NGUI tweeners on this object, and optionally on its children, each time the object
 * is enabled. It can also attach a callback to whichever run-once tweener finishes last.
 * Initialize caches the tweeners once, and OnEnable calls it if needed, so the set of tweeners is
 * fixed after the first enable or Initialize call.
 */
using UnityEngine;
using System;



public class PlayTweenWhenEnable : MonoBehaviour
{
    /// <summary>
    /// Stays null until Initialize runs. Each public method checks for null and logs an error when
    /// it is.
    /// </summary>
    private UITweener[] _tweeners;
    private bool        _isInitialize = false;
    [SerializeField] private bool        _isApplyToChild;

    public enum TweenFinishedActionType
    {
        kNone = 1,
        kOnce,
    }

    public void Initialize()
    {
        if(this._isInitialize == true) return;

        if(false == this._isApplyToChild)
        {
            this._tweeners = GetComponents<UITweener>();
        }
        else
        {
            // GetComponentsInChildren also returns tweeners on this object itself, not only on its
            // children.
            this._tweeners = GetComponentsInChildren<UITweener>();
        }

        this._isInitialize = true;
    }

    /// <summary>
    /// Runs every time the object is activated, so each activation replays the tweens from their
    /// start.
    /// </summary>
    private void OnEnable()
    {
        if(this._isInitialize == false)
        {
            this.Initialize();
        }
        this.PlayForward();
    }

    // 포워드로 플레이
    public void PlayForward()
    {
        if(null == this._tweeners)
        {
            Debug.LogError("[PlayTweenWhenEnable] PlayForward, _tweeners is null");
            return;
        }
        // The first PlayForward sets the direction to forward, so ResetToBeginning moves to the
        // forward start, and the second call plays it again from there.
        for(int i = 0;i<this._tweeners.Length;i++)
        {
            this._tweeners[i].PlayForward();
            this._tweeners[i].ResetToBeginning();
            this._tweeners[i].PlayForward();
        }
    }

    // 리버스로 플레이
    public void PlayReverse()
    {
        if(null == this._tweeners)
        {
            Debug.LogError("[PlayTweenWhenEnable] PlayReverse, _tweeners is null");
            return;
        }
        for(int i = 0;i<this._tweeners.Length;i++)
        {
            this._tweeners[i].PlayReverse();
        }
    }


    /// <summary>
    /// 트위너 동작이 다 끝났을떄 불리는 액션을 추가 한다.
    /// </summary>
    public void SetTweenFinishedAction(Action action, TweenFinishedActionType tweenFinishedActionType)
    {
        if(null == this._tweeners)
        {
            Debug.LogError("[PlayTweenWhenEnable] SetTweenFinishedAction, _tweeners is null");
            return;
        }

        UITweener lastTweener = null;
        float lastTweenerRunningTime = 0.0f;

        UITweener checkTweener = null;

        for(int i=0;i<this._tweeners.Length;++i)
        {
            checkTweener = this._tweeners[i];

            // 한번만 실행되는 타입이 아니면 패스
            if(checkTweener.style != UITweener.Style.Once) continue;

            float tweenerRunningTime = checkTweener.delay + checkTweener.duration;

            if(null == lastTweener)
            {
                lastTweener = checkTweener;
                lastTweenerRunningTime = tweenerRunningTime;
            }
            else
            {
                if(lastTweenerRunningTime < tweenerRunningTime)
                {
                    lastTweener = checkTweener;
                    lastTweenerRunningTime = tweenerRunningTime;
                }
            }
        }

        if(null == lastTweener)
        {
            Debug.LogError("[PlayTweenWhenEnable] SetTweenFinishedAction, lastTweener is null");
            return;
        }

        // Wraps the Action as an NGUI EventDelegate. kOnce marks it oneShot so it runs only on the
        // next finish. kNone leaves it registered, so it runs on every later finish.
        EventDelegate tweenFinishAction = new EventDelegate(action.Invoke);

        switch(tweenFinishedActionType)
        {
        case TweenFinishedActionType.kOnce:
            tweenFinishAction.oneShot = true;
            break;
        }

        lastTweener.AddOnFinished(tweenFinishAction);
    }
}

// Stand-in for NGUI's UITweener (written from its callers here): base of the tweens, moving a factor 0..1 over time.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    // The tween whose finished callbacks are running.
    public static UITweener current;

    public Style style = Style.Once;
    public float duration = 1f;
    public float delay;
    public bool ignoreTimeScale = true;

    [NonSerialized] List<Action> mOnFinished;
    [NonSerialized] float mFactor;
    [NonSerialized] bool mStarted;
    [NonSerialized] float mWaited;
    [NonSerialized] bool mReverse;

    public float tweenFactor
    {
        get { return mFactor; }
        set { mFactor = Mathf.Clamp01(value); }
    }

    public void SetOnFinished(Action del)
    {
        mOnFinished = new List<Action>();
        if (del != null)
            mOnFinished.Add(del);
    }

    public void PlayForward()
    {
        mReverse = false;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mReverse = false;
        mFactor = 0f;
        Sample(0f);
    }

    void Update()
    {
        float dt = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mWaited = 0f;
        }
        if (mWaited < delay)
        {
            mWaited += dt;
            if (mWaited < delay)
                return;
            dt = mWaited - delay;
        }

        float step = duration > 0f ? dt / duration : 1000f;
        mFactor += mReverse ? -step : step;

        if (style == Style.Loop)
        {
            if (mFactor > 1f)
                mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
                mReverse = true;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mFactor -= Mathf.Floor(mFactor);
                mReverse = false;
            }
        }
        else if (mReverse ? mFactor <= 0f : mFactor >= 1f)
        {
            mFactor = mReverse ? 0f : 1f;
            Sample(mFactor);
            enabled = false;
            Finish();
            return;
        }
        Sample(mFactor);
    }

    void Finish()
    {
        if (mOnFinished == null || mOnFinished.Count == 0)
            return;
        UITweener before = current;
        current = this;
        foreach (Action del in mOnFinished.ToArray())
            del();
        current = before;
    }

    /// <summary>
    /// Passes the factor straight to OnUpdate, while NGUI's Sample first shapes it through the
    /// tween's easing method and animation curve, which this stub lacks.
    /// </summary>
    protected void Sample(float factor)
    {
        OnUpdate(factor);
    }

    protected abstract void OnUpdate(float factor);

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null)
            comp = go.AddComponent<T>();
        comp.mStarted = false;
        comp.mReverse = false;
        comp.mFactor = 0f;
        comp.duration = duration;
        comp.style = Style.Once;
        comp.mOnFinished = null;
        comp.enabled = true;
        return comp;
    }

    public override string Describe()
    {
        return "factor=" + NGUITools.Num(mFactor) + " duration=" + NGUITools.Num(duration) + " " + style;
    }
}

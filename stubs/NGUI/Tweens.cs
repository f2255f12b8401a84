// Stand-in for the engine UI toolkit's tweens: UITweener and TweenPosition, TweenAlpha, TweenScale, TweenRotation.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop }

    public Style style = Style.Once;
    public AnimationCurve animationCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mSign = 1f;

    // Factor change per second; a zero duration finishes in one step.
    float amountPerDelta
    {
        get { return (duration > 0f ? 1f / duration : 1000f) * mSign; }
    }

    // An enabled tween plays forward from when its object starts.
    protected virtual void Update()
    {
        mFactor += amountPerDelta * Time.deltaTime;
        if (style == Style.Loop && mFactor > 1f)
            mFactor -= Mathf.Floor(mFactor);

        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor);
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
        else
        {
            Sample(mFactor);
        }
    }

    void Sample(float factor)
    {
        float val = Mathf.Clamp01(factor);
        OnUpdate(animationCurve != null ? animationCurve.Evaluate(val) : val);
    }

    // Enables the tween and moves it toward the end (forward) or the start (reverse) from where it is.
    public void Play(bool forward = true)
    {
        mSign = forward ? 1f : -1f;
        enabled = true;
        Update();
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    // Euler angles are interpolated one by one, so a tween from 0 to 360 makes a full turn.
    protected override void OnUpdate(float factor)
    {
        transform.localRotation = Quaternion.Euler(from * (1f - factor) + to * factor);
    }
}

// Fades the rect (widget or panel) on its object, else the first one below it.
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    UIRect mRect;

    UIRect rect
    {
        get
        {
            if (mRect == null)
            {
                mRect = GetComponent<UIRect>();
                if (mRect == null) mRect = GetComponentInChildren<UIRect>();
            }
            return mRect;
        }
    }

    protected override void OnUpdate(float factor)
    {
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }
}

// Stands in for the NGUI tweens (UITweener, TweenScale, TweenPosition, TweenRotation) and EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        foreach (EventDelegate d in list)
            if (d.callback == callback)
                return d;
        EventDelegate added = new EventDelegate(callback);
        list.Add(added);
        return added;
    }

    public void Execute()
    {
        if (callback != null)
            callback();
    }
}

public abstract class UITweener : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public float duration = 1f;
    float factor;

    protected abstract void Sample(float t);

    protected static T Restart<T>(GameObject go, float duration) where T : UITweener
    {
        T tw = go.GetComponent<T>();
        if (tw == null)
            tw = go.AddComponent<T>();
        tw.duration = duration;
        tw.factor = 0f;
        tw.enabled = true;
        return tw;
    }

    protected void Update()
    {
        factor = duration > 0f ? factor + Time.deltaTime / duration : 1f;
        if (factor < 1f) {
            Sample(factor);
            return;
        }
        Sample(1f);
        enabled = false;
        foreach (EventDelegate d in onFinished.ToArray())
            d.Execute();
    }
}

public class TweenScale : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t)
    {
        transform.localScale = Vector3.Lerp(from, to, t);
    }

    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale tw = Restart<TweenScale>(go, duration);
        tw.from = go.transform.localScale;
        tw.to = scale;
        // Unlike NGUI, whose Begin samples the end value and disables the tween when duration is
        // not positive, this stub leaves the tween enabled, so the next Update samples 1 again,
        // disables it and runs onFinished.
        if (duration <= 0f)
            tw.Sample(1f);
        return tw;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float t)
    {
        transform.localPosition = Vector3.Lerp(from, to, t);
    }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition tw = Restart<TweenPosition>(go, duration);
        tw.from = go.transform.localPosition;
        tw.to = pos;
        if (duration <= 0f)
            tw.Sample(1f);
        return tw;
    }
}

public class TweenRotation : UITweener
{
    public Quaternion from, to;

    protected override void Sample(float t)
    {
        transform.localRotation = Quaternion.Lerp(from, to, t);
    }

    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation tw = Restart<TweenRotation>(go, duration);
        tw.from = go.transform.localRotation;
        tw.to = rot;
        if (duration <= 0f)
            tw.Sample(1f);
        return tw;
    }
}

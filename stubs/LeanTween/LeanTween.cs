// Stand-in for the LeanTween tween plug-in: the calls the project makes, run over the engine
// stand-in's frames (Engine.OnFrame) on its scaled clock. Tweens go linearly from the value at
// their start; a looping tween repeats until cancelled. Left out: every other tween, easing
// curves, delays, ping-pong.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum LeanTweenType
{
    animationCurve,
    once
}

public class LTDescr
{
    internal GameObject target;
    internal float duration;
    internal float elapsed;
    internal int frame;
    internal bool loop;
    internal Action<LTDescr, float> apply;
    internal Action onComplete;

    public LTDescr setOnComplete(Action onComplete)
    {
        this.onComplete = onComplete;
        return this;
    }

    // Repeats from the start value until cancelled.
    public LTDescr setLoopClamp()
    {
        loop = true;
        return this;
    }

    // Any loop type but once repeats until cancelled.
    public LTDescr setLoopType(LeanTweenType loopType)
    {
        loop = loopType != LeanTweenType.once;
        return this;
    }
}

public static class LeanTween
{
    static readonly List<LTDescr> tweens = new List<LTDescr>();

    static LeanTween()
    {
        Engine.OnFrame += Update;
    }

    public static void cancel(GameObject gameObject)
    {
        tweens.RemoveAll(t => t.target == gameObject);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        Vector3 from = gameObject.transform.localScale;
        return Add(gameObject, time, (t, p) => t.target.transform.localScale = from + (to - from) * p);
    }

    // Turns the object by add degrees around axis (in its parent's space).
    public static LTDescr rotateAround(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = gameObject.transform.rotation;
        return Add(gameObject, time, (t, p) => t.target.transform.rotation = Quaternion.AngleAxis(add * p, axis) * from);
    }

    // Turns the object by add degrees around axis in its own space.
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        Quaternion from = gameObject.transform.localRotation;
        return Add(gameObject, time, (t, p) => t.target.transform.localRotation = from * Quaternion.AngleAxis(add * p, axis));
    }

    static LTDescr Add(GameObject gameObject, float time, Action<LTDescr, float> apply)
    {
        LTDescr tween = new LTDescr { target = gameObject, duration = time, apply = apply, frame = Time.frameCount };
        tweens.Add(tween);
        return tween;
    }

    // Each frame after the one it was made in: the value for the time gone; at the end a loop
    // starts over, any other tween completes.
    static void Update()
    {
        foreach (LTDescr t in tweens.ToArray())
        {
            if (!tweens.Contains(t) || t.frame >= Time.frameCount)
            {
                continue;
            }
            if (!t.target)
            {
                tweens.Remove(t);
                continue;
            }
            t.elapsed += Time.deltaTime;
            bool end = t.duration <= 0f || t.elapsed >= t.duration;
            try
            {
                if (end && t.loop && t.duration > 0f)
                {
                    t.elapsed %= t.duration;
                    t.apply(t, t.elapsed / t.duration);
                    continue;
                }
                t.apply(t, end ? 1f : t.elapsed / t.duration);
                if (end)
                {
                    tweens.Remove(t);
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}

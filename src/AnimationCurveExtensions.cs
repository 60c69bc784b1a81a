/*
 * Coroutine helpers, meant to be run with StartCoroutine, that drive a per-frame callback from an
 * AnimationCurve or an AnimationData. The curve overloads keep their own clock up to the time of
 * the curve's last key. The AnimationData overloads reset the data and let it track its own
 * progress until Done. The speed overloads scale each frame's delta by a value read again every
 * frame.
 */
using System;
using System.Collections;
using UnityEngine;

public static class AnimationCurveExtensions
{
    /// <summary>
    /// Duration is the time of the last key, so the curve needs at least one key.
    /// </summary>
    public static float GetDuration(this AnimationCurve curve)
    {
        return curve[curve.length - 1].time;
    }

    public static IEnumerator PerformRoutine(this AnimationCurve curve, Action<float> action,
        bool timeScaleIndependent = false)
    {
        var t = 0f;
        var duration = curve.GetDuration();

        // With deltaTime 0.4 and duration 1, t goes 0.4, 0.8, 1.0 and the loop ends; the call
        // after the loop repeats the end value, and it is the only call when duration is zero or
        // less.
        while (t < duration)
        {
            t += timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime;
            t = Mathf.Min(t, duration);
            var value = curve.Evaluate(t);
            action.Invoke(value);
            yield return null;
        }

        action.Invoke(curve.Evaluate(duration));
    }

    public static IEnumerator PerformRoutine(this AnimationCurve curve, Action<float> action, Func<float> speed,
        bool timeScaleIndependent = false)
    {
        var t = 0f;
        var duration = curve.GetDuration();

        while (t < duration)
        {
            // Speed is read every frame, so 2 halves the run time and 0 holds t still.
            t += speed.Invoke() * (timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime);
            t = Mathf.Min(t, duration);
            var value = curve.Evaluate(t);
            action.Invoke(value);
            yield return null;
        }

        action.Invoke(curve.Evaluate(duration));
    }

    public static IEnumerator PerformRoutine(this AnimationData animationData, Action<float> action,
        bool timeScaleIndependent = false)
    {
        animationData.Reset();

        // Looping AnimationData wraps progress below 1 and never becomes Done, so this routine
        // then runs until stopped.
        while (!animationData.Done)
        {
            action.Invoke(animationData.Update(timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime));
            yield return null;
        }
    }

    public static IEnumerator PerformRoutine(this AnimationData animationData, Action<float> action, Func<float> speed,
        bool timeScaleIndependent = false)
    {
        animationData.Reset();

        while (!animationData.Done)
        {
            action.Invoke(animationData.Update(
                speed.Invoke() * (timeScaleIndependent ? Time.unscaledDeltaTime : Time.deltaTime)));
            yield return null;
        }
    }
}

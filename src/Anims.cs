/*
 * Every public method wraps the shared tween, which turns an eased fraction into a scale, position
 * or alpha. Nothing runs until a MonoBehaviour passes the returned enumerator to StartCoroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

/// <summary>
/// Coroutines that wait their delay, ease a value over their time frame by frame, then call onDone.
/// </summary>
public static class Anims
{
    public enum Modes
    {
        Spring,
        EaseIn,
        EaseOut,
        EaseInOut
    }

    /// <summary>
    /// Maps t in [0, 1] onto the curve; every mode gives 0 at 0 and 1 at 1, and Spring overshoots between.
    /// </summary>
    static float ease(float t, Modes mode)
    {
        // For Spring at t = 0.4, the cosine is -1, so the result is 1 + 0.6 = 1.6, past the
        // target. EaseOut at 0.5 gives 0.75. Any other mode, EaseInOut included, takes the default
        // branch and gives 0.5 at 0.5.
        switch (mode)
        {
        case Modes.Spring:
            return 1f - Mathf.Cos(t * Mathf.PI * 2.5f) * (1f - t);
        case Modes.EaseIn:
            return t * t;
        case Modes.EaseOut:
            return t * (2f - t);
        default:
            return t * t * (3f - 2f * t);
        }
    }

    static IEnumerator tween(float time, float delay, Modes mode, Action<float> apply, Action onDone)
    {
        if (delay > 0f)
        {
            yield return new WaitForSeconds(delay);
        }
        // A time of 0 or less skips the loop, so t / time is never divided by zero.
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            apply(ease(t / time, mode));
            yield return null;
        }
        // The loop stops before t / time reaches 1, so the exact end value is set here, before the
        // optional onDone.
        apply(1f);
        onDone?.Invoke();
    }

    public static IEnumerator scale(Transform tf, float from, float to, float time, float delay, Modes mode, Action onDone = null)
    {
        // With Spring from 1 to 1.5, k = 1.6 gives a uniform scale of 1.8.
        return tween(time, delay, mode, k => tf.localScale = Vector3.one * (from + (to - from) * k), onDone);
    }

    public static IEnumerator move(Transform tf, Vector3 from, Vector3 to, float time, float delay, Modes mode, Action onDone)
    {
        return tween(time, delay, mode, k => tf.position = from + (to - from) * k, onDone);
    }

    public static IEnumerator fadeIn(Graphic graphic, float time, float delay, Modes mode, Action onDone)
    {
        // Alpha is set straight to k, starting from 0 whatever it was before, and the red, green
        // and blue stay as they are.
        return tween(time, delay, mode, k => graphic.color = graphic.color with { a = k }, onDone);
    }

    public static IEnumerator fadeOut(Graphic graphic, float time, float delay, Modes mode, Action onDone)
    {
        return tween(time, delay, mode, k => graphic.color = graphic.color with { a = 1f - k }, onDone);
    }

    public static IEnumerator fadeOut(GameObject go, float time, float delay, Modes mode, Action onDone = null)
    {
        return tween(time, delay, mode, k => Tools.setAlpha(go, 1f - k), onDone);
    }
}

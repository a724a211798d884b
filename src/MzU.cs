using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers: a countdown driven by the frame time and a frame animation for texts.
/// </summary>
public static class MzU
{
    /// <summary>
    /// Marks a countdown that is not running.
    /// </summary>
    public const float StopValue = -1;

    /// <summary>
    /// Takes the frame time off a running countdown. Returns 1 on the frame it reaches 0, which also
    /// stops it, and 0 otherwise.
    /// </summary>
    public static int ManualCountdown(ref float time)
    {
        if (time == StopValue)
        {
            return 0;
        }
        time -= Time.deltaTime;
        if (time > 0)
        {
            return 0;
        }
        time = StopValue;
        return 1;
    }

    /// <summary>
    /// Shows the frames in turn over the duration. The tween's target is the text, so DOKill on the
    /// text stops it.
    /// </summary>
    public static Tweener TweenUI(this Text text, string[] frames, float duration)
    {
        int frame = 0;
        return DOTween.To(() => frame, x => { frame = x; text.text = frames[x % frames.Length]; }, frames.Length, duration).SetTarget(text);
    }
}

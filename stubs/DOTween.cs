// Stand-in for DOTween, which no package registry serves: a small working replacement with only the
// calls the game makes. Tweens move an int on each frame through a hidden MonoBehaviour of its own.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening;

public class Tweener
{
    internal Action<int> setter;
    internal int from, to, loops = 1;
    internal float duration, elapsed;
    internal object target;
    Action onComplete;

    public Tweener OnComplete(Action action) { onComplete = action; return this; }

    /// <summary>-1 loops for ever.</summary>
    public Tweener SetLoops(int loops) { this.loops = loops; return this; }
    public Tweener SetTarget(object target) { this.target = target; return this; }

    internal void Advance(float seconds)
    {
        elapsed += seconds;
        float done = duration > 0 ? Math.Min(elapsed / duration, 1) : 1;
        setter((int)Math.Round(from + (to - from) * done));
        if (done < 1)
        {
            return;
        }
        if (loops == -1 || --loops > 0)
        {
            elapsed = 0;
            return;
        }
        DOTween.tweens.Remove(this);
        onComplete?.Invoke();
    }
}

public static class DOTween
{
    internal static readonly List<Tweener> tweens = new List<Tweener>();
    static Runner runner;

    /// <summary>Moves the int from the getter's value to endValue over the duration, rounding.</summary>
    public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
    {
        runner ??= new GameObject("[DOTween]").AddComponent<Runner>();
        var tween = new Tweener { setter = setter, from = getter(), to = endValue, duration = duration };
        tweens.Add(tween);
        return tween;
    }

    /// <summary>Kills the tweens whose target is this component.</summary>
    public static void DOKill(this Component target) => tweens.RemoveAll(t => t.target == target);

    class Runner : MonoBehaviour
    {
        void Update() => Array.ForEach(tweens.ToArray(), t => t.Advance(Time.deltaTime));
    }
}

// Stand-in for DOTween (DG.Tweening): scale tweens run in the frame loop with relative values, loops, pause and play. Not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum LoopType { Restart, Yoyo, Incremental }

    public abstract class Tween
    {
        internal Transform target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool isRelative;
        internal bool playing = true;
        internal bool killed;
        internal float elapsed;

        /// <summary>
        /// This only marks the tween, and Tick drops it later. Unlike DOTween's Kill, it has no
        /// complete argument, so the target keeps the value from its last update.
        /// </summary>
        public void Kill()
        {
            killed = true;
        }

        internal abstract void Update(float deltaTime);
    }

    public abstract class Tweener : Tween
    {
    }

    // Tweens the target's local scale from its scale at the first update.
    internal class ScaleTweener : Tweener
    {
        Vector3 endValue, from, change;
        bool started;

        internal ScaleTweener(Transform target, Vector3 endValue, float duration)
        {
            this.target = target;
            this.endValue = endValue;
            this.duration = duration;
        }

        internal override void Update(float deltaTime)
        {
            if (!started)
            {
                started = true;
                from = target.localScale;
                change = isRelative ? endValue : endValue - from;
            }
            elapsed += deltaTime;
            int loop = duration > 0f ? Mathf.FloorToInt(elapsed / duration) : int.MaxValue;
            float t;
            if (loops >= 0 && loop >= loops)
            {
                // Complete: the end of the last loop.
                loop = Mathf.Max(loops, 1) - 1;
                t = 1f;
                killed = true;
            }
            else
                t = (elapsed - loop * duration) / duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                t = 1f - t;
            // Default ease OutQuad.
            float eased = t * (2f - t);
            Vector3 offset = loopType == LoopType.Incremental ? change * loop : Vector3.zero;
            target.localScale = from + offset + change * eased;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween) where T : Tween
        {
            StubsRunner.Ensure();
            tweens.Add(tween);
            return tween;
        }

        // Advances every playing tween; a tween whose target was destroyed is killed.
        internal static void Tick(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null)
                    tween.killed = true;
                else if (tween.playing && !tween.killed)
                    tween.Update(deltaTime);
            }
            tweens.RemoveAll(tw => tw.killed);
        }

        internal static void HostReset()
        {
            tweens.Clear();
        }

        internal static int SetPlaying(Component target, bool playing)
        {
            int count = 0;
            foreach (Tween tween in tweens)
            {
                if (tween.target == target.transform && !tween.killed && tween.playing != playing)
                {
                    tween.playing = playing;
                    count++;
                }
            }
            return count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ScaleTweener(target, endValue, duration));
        }

        // Pauses the tweens of this target; returns how many.
        public static int DOPause(this Component target)
        {
            return DOTween.SetPlaying(target, false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.SetPlaying(target, true);
        }
    }

    public static class TweenSettingsExtensions
    {
        // The end value is added to the start value.
        public static T SetRelative<T>(this T t) where T : Tween
        {
            t.isRelative = true;
            return t;
        }

        // -1 loops forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }
    }
}

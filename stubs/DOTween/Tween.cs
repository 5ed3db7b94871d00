// Stand-in for DOTween (DG.Tweening), written for this project: Tween, Tweener and Sequence.
// Values are carried as Vector3 (a float tween uses x only).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    /// <summary>Timing, loops and callbacks shared by tweeners and sequences.</summary>
    public abstract class Tween {
        internal float duration;                 // one cycle
        internal int loops = 1;                  // -1: forever
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool autoKill = true, playing = true, active = true, started, complete, relative;
        internal float position;                 // elapsed time over all cycles
        internal float at;                       // start time inside the parent sequence
        internal Sequence parent;
        internal TweenCallback onStart, onComplete;

        internal float FullDuration {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        /// <summary>
        /// Moves the tween to time t: starts it when first reached (OnStart only if fireStart),
        /// applies the value of that moment and calls OnComplete once the end is reached.
        /// </summary>
        internal void Goto(float t, bool fireStart) {
            if (!active) { return; }
            if (!started) {
                started = true;
                Startup();
                if (fireStart && onStart != null) { onStart(); }
                if (!active) { return; }
            }
            position = Math.Max(0f, Math.Min(t, FullDuration));
            float p = duration;
            int cycle = Math.Max(loops, 1) - 1;
            if (duration > 0f && position < FullDuration) {
                cycle = (int)(position / duration);
                p = position - cycle * duration;
            }
            if (loopType == LoopType.Yoyo && cycle % 2 == 1) { p = duration - p; }
            Render(p, fireStart);
            if (!complete && position >= FullDuration) {
                complete = true;
                if (onComplete != null) { onComplete(); }
            }
        }

        internal virtual void Startup() { }

        /// <summary>Applies the state at time p inside one cycle.</summary>
        internal abstract void Render(float p, bool fireStart);

        /// <summary>True when the object the tween drives was destroyed.</summary>
        internal abstract bool TargetGone();
    }

    /// <summary>A tween of one value from a start to an end (or a shake around the start).</summary>
    public class Tweener : Tween {
        readonly UnityEngine.Object target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        internal Vector3 start, end;
        internal bool fromSet;
        internal float shake = -1f;              // shake strength; below 0 for a plain tween

        internal Tweener(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
        }

        internal override void Startup() {
            if (fromSet) { return; }
            start = get();
            if (shake >= 0f) {
                end = start;
            } else if (relative) {
                end = Add(start, end, 1f);
            }
        }

        /// <summary>From(): jumps to the given value now and tweens back to the current one.</summary>
        internal void SetFrom(bool isRelative) {
            Vector3 now = get();
            start = isRelative ? Add(now, end, 1f) : end;
            end = now;
            fromSet = true;
            set(start);
        }

        internal override void Render(float p, bool fireStart) {
            if (TargetGone()) { return; }
            float k = duration > 0f ? DOTween.Evaluate(ease, p / duration) : 1f;
            if (shake < 0f) {
                set(Add(start, Add(end, start, -1f), k));
                return;
            }
            // Shake: about nine swings a second that fade out, back at the start at the end.
            float amp = shake * (1f - k), w = (float)(2 * Math.PI) * 9f * duration * k;
            set(Add(start, new Vector3((float)Math.Sin(w), (float)Math.Sin(w * 1.3f + 1f), 0f), amp));
        }

        internal override bool TargetGone() {
            return (object)target != null && target == null;
        }

        static Vector3 Add(Vector3 a, Vector3 b, float k) {
            return new Vector3(a.x + b.x * k, a.y + b.y * k, a.z + b.z * k);
        }
    }

    /// <summary>A timeline of nested tweens; it drives them itself.</summary>
    public sealed class Sequence : Tween {
        internal readonly List<Tween> items = new List<Tween>();
        internal float lastInsert;

        internal Sequence() {
            ease = Ease.Linear;
        }

        internal Sequence Insert(float time, Tween t) {
            if (!active || started || t == null || !t.active || t.started || t.parent != null || t == this) {
                return this;  // as DOTween: a killed or started sequence takes nothing more
            }
            DOTween.Remove(t);
            t.parent = this;
            t.at = time;
            lastInsert = time;
            items.Add(t);
            duration = Math.Max(duration, time + t.FullDuration);
            return this;
        }

        internal override void Render(float p, bool fireStart) {
            for (int i = 0; i < items.Count; i++) {
                Tween t = items[i];
                // Finished ones are left alone, so their OnComplete may change the value after them.
                if (p >= t.at && !t.complete && !t.TargetGone()) { t.Goto(p - t.at, fireStart); }
            }
        }

        internal override bool TargetGone() {
            foreach (Tween t in items) {
                if (t.TargetGone()) { return true; }
            }
            return false;
        }
    }
}

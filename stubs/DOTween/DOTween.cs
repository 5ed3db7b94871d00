// Stand-in for DOTween (DG.Tweening), written for this project: only the members the game calls.
// Tweens move the real values over the engine's virtual time; a hidden DontDestroyOnLoad object
// advances them by Time.deltaTime in its Update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public enum Ease { Linear, OutQuad, InExpo, OutExpo, InBack, OutBack }

    public enum LoopType { Restart, Yoyo }

    public static class DOTween {
        static readonly List<Tween> live = new List<Tween>();
        static GameObject host;

        /// <summary>A new empty sequence; it plays on its own from the next update.</summary>
        public static Sequence Sequence() {
            return Add(new Sequence());
        }

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) {
            return Add(new Tweener(null, () => new Vector3(getter(), 0f, 0f), v => setter(v.x),
                new Vector3(endValue, 0f, 0f), duration));
        }

        /// <summary>
        /// Not a DOTween API: how many top-level tweens are playing and will end by themselves
        /// (infinite loops are left out), for the engine's Settle.
        /// </summary>
        public static int ActiveTweenCount() {
            CheckHost();
            int n = 0;
            foreach (Tween t in live) {
                if (t.active && t.playing && !t.complete && t.loops >= 0) { n++; }
            }
            return n;
        }

        internal static T Add<T>(T t) where T : Tween {
            CheckHost();
            if ((object)host == null) {
                host = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(host);
                host.AddComponent<DOTweenComponent>();
            }
            live.Add(t);
            return t;
        }

        // The engine's reset destroys the host: the tweens of that world go with it.
        static void CheckHost() {
            if ((object)host != null && host == null) {
                host = null;
                live.Clear();
            }
        }

        internal static void Remove(Tween t) {
            live.Remove(t);
        }

        internal static void Kill(Tween t) {
            t.active = false;
            t.playing = false;
            live.Remove(t);
            Sequence s = t as Sequence;
            if (s != null) {
                foreach (Tween c in s.items) { Kill(c); }
            }
        }

        // One update of every playing top-level tween.
        internal static void Step(float dt) {
            foreach (Tween t in live.ToArray()) {
                if (!t.active || !t.playing) { continue; }
                if (t.TargetGone()) { Kill(t); continue; }
                try {
                    t.Goto(t.position + dt, true);
                    if (t.complete) {
                        t.playing = false;
                        if (t.autoKill) { Kill(t); }
                    }
                } catch (Exception e) {
                    // As DOTween's safe mode: report, kill the tween, go on with the others.
                    Debug.LogWarning("DOTween: a tween was killed after an error: " + e.Message);
                    Kill(t);
                }
            }
        }

        internal static float Evaluate(Ease ease, float x) {
            const float s = 1.70158f;
            switch (ease) {
                case Ease.Linear: return x;
                case Ease.OutQuad: return -x * (x - 2f);
                case Ease.InExpo: return x == 0f ? 0f : (float)Math.Pow(2, 10 * (x - 1));
                case Ease.OutExpo: return x == 1f ? 1f : 1f - (float)Math.Pow(2, -10 * x);
                case Ease.InBack: return x * x * ((s + 1f) * x - s);
                default: x -= 1f; return x * x * ((s + 1f) * x + s) + 1f;
            }
        }
    }

    /// <summary>The hidden updater: advances all live tweens once a frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour {
        void Update() {
            DOTween.Step(Time.deltaTime);
        }
    }

    /// <summary>What WaitForCompletion and WaitForKill return to a coroutine.</summary>
    sealed class TweenWait : CustomYieldInstruction {
        readonly Tween tween;
        readonly bool untilKilled;

        internal TweenWait(Tween t, bool untilKilled) {
            tween = t;
            this.untilKilled = untilKilled;
        }

        public override bool keepWaiting {
            get { return tween.active && (untilKilled || !tween.complete); }
        }
    }
}

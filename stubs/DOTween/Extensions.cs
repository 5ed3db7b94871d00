// Stand-in for DOTween (DG.Tweening), written for this project: the shortcut, settings and
// control extension methods the game calls.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    /// <summary>Tweens on engine objects (DOTween's shortcuts and its UI and audio modules).</summary>
    public static class ShortcutExtensions {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
            return DOTween.Add(new Tweener(target, () => target.localScale, v => target.localScale = v, endValue, duration));
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration) {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub, so values are never rounded, unlike
        /// DOTween, which snaps them to whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) {
            return DOTween.Add(new Tweener(target, () => target.localPosition, v => target.localPosition = v, endValue, duration));
        }

        /// <summary>
        /// As in DOLocalMove, snapping is ignored here, unlike DOTween, which rounds the value to
        /// whole numbers when it is true.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.localPosition.x, 0f, 0f), v => {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(v.x, p.y, p.z);
            }, new Vector3(endValue, 0f, 0f), duration));
        }

        /// <summary>
        /// Snapping is ignored here too, unlike DOTween, which rounds the value to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.localPosition.y, 0f, 0f), v => {
                Vector3 p = target.localPosition;
                target.localPosition = new Vector3(p.x, v.x, p.z);
            }, new Vector3(endValue, 0f, 0f), duration));
        }

        /// <summary>Turns the local euler angles straight to the given ones.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration) {
            // DOTween turns by the shortest way by default; this stub tweens each angle straight,
            // so going from 350 to 10 degrees on one axis sweeps back through 340 degrees instead
            // of forward by 20.
            return DOTween.Add(new Tweener(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration));
        }

        /// <summary>Shakes the local position with a fading strength; it ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f) {
            // This stub swings along fixed sine curves, so a shake is the same on every run,
            // unlike DOTween, whose shakes take random directions.
            Tweener t = DOTween.Add(new Tweener(target, () => target.localPosition, v => target.localPosition = v, Vector3.zero, duration));
            t.shake = strength;
            t.ease = Ease.Linear;
            return t;
        }

        public static Tweener DOFade(this Material target, float endValue, float duration) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.color.a, 0f, 0f), v => {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, v.x);
            }, new Vector3(endValue, 0f, 0f), duration));
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.color.a, 0f, 0f), v => {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, v.x);
            }, new Vector3(endValue, 0f, 0f), duration));
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.alpha, 0f, 0f), v => target.alpha = v.x,
                new Vector3(endValue, 0f, 0f), duration));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) {
            return DOTween.Add(new Tweener(target, () => new Vector3(target.volume, 0f, 0f), v => target.volume = v.x,
                new Vector3(endValue, 0f, 0f), duration));
        }
    }

    /// <summary>Settings, chained before the tween starts; each returns its receiver.</summary>
    public static class TweenSettingsExtensions {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
            if (!t.started) {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween {
            return SetRelative(t, true);
        }

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween {
            if (!t.started) { t.relative = isRelative; }
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
            t.onComplete = action;
            return t;
        }

        /// <summary>Jumps to the given value now and tweens back to the current one.</summary>
        public static T From<T>(this T t) where T : Tweener {
            return From(t, false);
        }

        /// <summary>With isRelative the start is the current value plus the given one.</summary>
        public static T From<T>(this T t, bool isRelative) where T : Tweener {
            if (t.active && !t.started) { t.SetFrom(isRelative); }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t) {
            return s.Insert(s.duration, t);
        }

        public static Sequence Join(this Sequence s, Tween t) {
            return s.Insert(s.lastInsert, t);
        }

        public static Sequence AppendInterval(this Sequence s, float interval) {
            if (s.active && !s.started) {
                s.lastInsert = s.duration;
                s.duration += interval;
            }
            return s;
        }
    }

    /// <summary>Control and queries on a running tween.</summary>
    public static class TweenExtensions {
        public static T Play<T>(this T t) where T : Tween {
            if (t.active && !t.complete && t.parent == null) { t.playing = true; }
            return t;
        }

        public static void Complete(this Tween t) {
            Complete(t, false);
        }

        /// <summary>Jumps to the end; withCallbacks also fires the OnStart of nested tweens.</summary>
        public static void Complete(this Tween t, bool withCallbacks) {
            if (!t.active || t.parent != null || t.loops < 0) { return; }
            if (!t.complete) { t.Goto(t.FullDuration, withCallbacks); }
            t.playing = false;
            if (t.autoKill && t.active) { DOTween.Kill(t); }
        }

        public static bool IsPlaying(this Tween t) {
            return t.active && t.playing;
        }

        public static float Duration(this Tween t, bool includeLoops = true) {
            return includeLoops ? t.FullDuration : t.duration;
        }

        /// <summary>Waits until the tween completes or is killed.</summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) {
            return new TweenWait(t, false);
        }

        /// <summary>Waits until the tween is killed.</summary>
        public static CustomYieldInstruction WaitForKill(this Tween t) {
            return new TweenWait(t, true);
        }
    }
}

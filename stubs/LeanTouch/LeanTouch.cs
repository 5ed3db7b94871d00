// Stand-in for Lean Touch (Lean.Touch), written for this project: fingers come from the engine's
// console commands `tap NAME` and `drag NAME ONTO`, not from a screen. A finger's screen position
// is its object's world x/y, and its ray carries the object under it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    public class LeanFinger {
        public int Index;
        public bool Down, Set, Up, Tap;
        public int TapCount;
        /// <summary>True when the finger started on a UI object (one with a RectTransform).</summary>
        public bool StartedOverGui;
        public Vector2 StartScreenPosition, ScreenPosition, ScreenDelta;
        internal GameObject start, over;

        /// <summary>Ray through the finger now (the camera is not needed).</summary>
        public Ray GetRay(Camera camera = null) { return new Ray(ScreenPosition, Vector3.zero) { target = over }; }
        public Ray GetStartRay(Camera camera = null) { return new Ray(StartScreenPosition, Vector3.zero) { target = start }; }
    }

    public static class LeanGesture {
        /// <summary>Average movement of the fingers this frame.</summary>
        public static Vector2 GetScreenDelta(List<LeanFinger> fingers) {
            Vector2 sum = Vector2.zero;
            foreach (LeanFinger f in fingers) sum += f.ScreenDelta;
            return fingers.Count == 0 ? sum : sum / fingers.Count;
        }
    }

    /// <summary>Selected while a finger that started on its object is down.</summary>
    public class LeanSelectable : MonoBehaviour {
        public bool IsSelected { get; private set; }
        public void Select() { IsSelected = true; }
        public void Deselect() { IsSelected = false; }
    }

    public class LeanTouch : MonoBehaviour {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerDown, OnFingerSet, OnFingerUp, OnFingerTap;

        /// <summary>The fingers down now, without those that started over the UI when asked; none
        /// unless there are exactly requiredFingerCount (when that is above 0).</summary>
        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0) {
            List<LeanFinger> list = Fingers.FindAll(f => !ignoreGuiFingers || !f.StartedOverGui);
            if (requiredFingerCount > 0 && list.Count != requiredFingerCount) list.Clear();
            return list;
        }

        internal static void ResetAll() {
            Fingers.Clear();
            OnFingerDown = OnFingerSet = OnFingerUp = OnFingerTap = null;
        }

        /// <summary>`tap NAME`: down, tap and up on the object, within one moment.</summary>
        internal static void SimulateTap(GameObject target) {
            LeanFinger f = Press(target);
            f.Tap = true;
            f.TapCount = 1;
            Fire(OnFingerTap, f);
            Release(f);
        }

        /// <summary>`drag NAME ONTO`: down on the first object, moves over a few frames, and up
        /// with the ray on the second.</summary>
        internal static void SimulateDrag(GameObject from, GameObject onto, int steps = 5) {
            LeanFinger f = Press(from);
            Engine.Frame();
            f.Down = false;
            Vector2 a = f.ScreenPosition, b = onto.transform.position;
            for (int i = 1; i <= steps; i++) {
                Vector2 p = a + (b - a) * (i / (float)steps);
                f.ScreenDelta = p - f.ScreenPosition;
                f.ScreenPosition = p;
                if (i == steps) f.over = onto;
                Fire(OnFingerSet, f);
                Engine.Frame();
            }
            f.ScreenDelta = Vector2.zero;
            Release(f);
        }

        static LeanFinger Press(GameObject target) {
            LeanFinger f = new LeanFinger { start = target, over = target, Down = true, Set = true };
            f.StartedOverGui = target.transform is RectTransform;
            f.StartScreenPosition = f.ScreenPosition = target.transform.position;
            Fingers.Add(f);
            LeanSelectable s = target.GetComponent<LeanSelectable>();
            if (s != null) s.Select();
            Fire(OnFingerDown, f);
            return f;
        }

        static void Release(LeanFinger f) {
            f.Down = f.Set = f.Tap = false;
            f.Up = true;
            Fire(OnFingerUp, f);
            Fingers.Remove(f);
            LeanSelectable s = f.start == null ? null : f.start.GetComponent<LeanSelectable>();
            if (s != null) s.Deselect();
        }

        static void Fire(Action<LeanFinger> handlers, LeanFinger f) {
            try {
                if (handlers != null) handlers(f);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>Moves its object with the fingers' screen delta (screen x/y = world x/y here).</summary>
    public class LeanTranslate : MonoBehaviour {
        public bool IgnoreGuiFingers = true;
        public int RequiredFingerCount;
        public LeanSelectable RequiredSelectable;

        protected virtual void Update() {
            if (RequiredSelectable != null && !RequiredSelectable.IsSelected) return;
            transform.position += (Vector3)LeanGesture.GetScreenDelta(LeanTouch.GetFingers(IgnoreGuiFingers, RequiredFingerCount));
        }
    }
}

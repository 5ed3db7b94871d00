// Stand-in for Lean Touch (Lean.Touch), written for this project: fingers come from the engine's
// console commands `tap NAME` and `drag NAME ONTO`, not from a screen. A finger's screen position
// is its object's world x/y, and its ray carries the object under it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch {
    public class LeanFinger {
        /// <summary>True when the finger started on a UI object (one with a RectTransform).</summary>
        public bool StartedOverGui;
        public Vector2 ScreenPosition, ScreenDelta;
        internal GameObject start, over;

        /// <summary>Ray through the finger now (the camera is not needed).</summary>
        public Ray GetRay(Camera camera = null) { return new Ray { target = over }; }
        public Ray GetStartRay(Camera camera = null) { return new Ray { target = start }; }
    }

    public static class LeanGesture {
        /// <summary>Average movement of the fingers this frame.</summary>
        public static Vector2 GetScreenDelta(List<LeanFinger> fingers) {
            Vector2 sum = Vector2.zero;
            foreach (LeanFinger f in fingers) sum += f.ScreenDelta;
            return fingers.Count == 0 ? sum : sum / fingers.Count;
        }
    }

    /// <summary>Never selected here: the console's fingers select nothing.</summary>
    public class LeanSelectable : MonoBehaviour {
        public bool IsSelected { get { return false; } }
        public void Deselect() { }
    }

    public class LeanTouch : MonoBehaviour {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();
        public static event Action<LeanFinger> OnFingerUp, OnFingerTap;

        /// <summary>The fingers down now, without those that started over the UI when asked; none
        /// unless there are exactly requiredFingerCount (when that is above 0).</summary>
        public static List<LeanFinger> GetFingers(bool ignoreGuiFingers, int requiredFingerCount = 0) {
            List<LeanFinger> list = Fingers.FindAll(f => !ignoreGuiFingers || !f.StartedOverGui);
            if (requiredFingerCount > 0 && list.Count != requiredFingerCount) list.Clear();
            return list;
        }

        internal static void ResetAll() {
            Fingers.Clear();
            OnFingerUp = OnFingerTap = null;
        }

        /// <summary>`tap NAME`: down, tap and up on the object, within one moment.</summary>
        internal static void SimulateTap(GameObject target) {
            LeanFinger f = Press(target);
            Fire(OnFingerTap, f);
            Release(f);
        }

        /// <summary>`drag NAME ONTO`: down on the first object, moves over a few frames, and up
        /// with the ray on the second.</summary>
        internal static void SimulateDrag(GameObject from, GameObject onto, int steps = 5) {
            LeanFinger f = Press(from);
            Engine.Frame();
            Vector2 a = f.ScreenPosition, b = onto.transform.position;
            for (int i = 1; i <= steps; i++) {
                Vector2 p = a + (b - a) * (i / (float)steps);
                f.ScreenDelta = p - f.ScreenPosition;
                f.ScreenPosition = p;
                if (i == steps) f.over = onto;
                Engine.Frame();
            }
            f.ScreenDelta = Vector2.zero;
            Release(f);
        }

        static LeanFinger Press(GameObject target) {
            LeanFinger f = new LeanFinger { start = target, over = target };
            f.StartedOverGui = target.transform is RectTransform;
            f.ScreenPosition = target.transform.position;
            Fingers.Add(f);
            return f;
        }

        static void Release(LeanFinger f) {
            Fire(OnFingerUp, f);
            Fingers.Remove(f);
        }

        static void Fire(Action<LeanFinger> handlers, LeanFinger f) {
            try {
                if (handlers != null) handlers(f);
            } catch (Exception e) {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The settings the game's drag scripts read; they move their objects in their own Update.</summary>
    public class LeanTranslate : MonoBehaviour {
        public bool IgnoreGuiFingers = true;
        public int RequiredFingerCount;
        public LeanSelectable RequiredSelectable;

        protected virtual void Update() { }
    }
}

// Stand-in for the Unity engine (UnityEngine), written for this project: Transform and
// RectTransform keep the hierarchy and local position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    /// <summary>Place of an object in the hierarchy and in space (local values, world derived).</summary>
    public class Transform : Component, IEnumerable {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        /// <summary>Local point to world point, through every parent.</summary>
        public Vector3 TransformPoint(Vector3 point) {
            Vector3 v = lp + lr * Vector3.Scale(ls, point);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 point) {
            if (parentT != null) point = parentT.InverseTransformPoint(point);
            Vector3 v = Quaternion.Inverse(lr) * (point - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        /// <summary>Moves the object under another (null = root). worldPositionStays keeps its world
        /// position, rotation and scale, as Unity; false keeps the local values.</summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            if ((object)parent == parentT) return;
            Vector3 wp = position, ws = LossyScale();
            Quaternion wr = rotation;
            Detach();
            parentT = parent;
            if (parent == null) Engine.roots.Add(gameObject); else parent.children.Add(this);
            if (worldPositionStays) {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.LossyScale();
                ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.RefreshTree(gameObject);
        }

        Vector3 LossyScale() { return parentT == null ? ls : Vector3.Scale(parentT.LossyScale(), ls); }

        internal void Detach() {
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentT = null;
        }

        /// <summary>Replaces this Transform by a RectTransform that takes over its place and values.</summary>
        internal RectTransform ToRect() {
            if (this is RectTransform done) return done;
            RectTransform rt = new RectTransform { lp = lp, ls = ls, lr = lr, parentT = parentT };
            rt.gameObject = gameObject;
            rt.children.AddRange(children);
            foreach (Transform child in children) child.parentT = rt;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = rt;
            gameObject.components[gameObject.components.IndexOf(this)] = rt;
            gameObject.transform = rt;
            return rt;
        }
    }

    /// <summary>The Transform of a UI object.</summary>
    public class RectTransform : Transform {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}

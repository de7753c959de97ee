// Stand-in for Unity's Transform, RectTransform, RectTransformUtility and Canvas (plain 2D geometry); not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 position
        {
            // World position is the parent's position plus the local one, where Unity also applies
            // the parent's rotation and scale.
            get => parentT == null ? lp : parentT.position + lp;
            set => lp = parentT == null ? value : value - parentT.position;
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
        /// <summary>
        /// This only subtracts the world position, where Unity also undoes rotation and scale.
        /// </summary>
        public Vector3 InverseTransformPoint(Vector3 p) => p - position;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, parentT)) return;
            for (var a = p; a != null; a = a.parentT) if (ReferenceEquals(a, this)) return;
            bool was = go.activeInHierarchy;
            Vector3 wp = position; Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; }
            bool now = go.activeInHierarchy;
            if (was != now) { if (now) StandIn.Activate(go); else StandIn.Deactivate(go); }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal virtual void CopyFrom(Transform s) { lp = s.lp; ls = s.ls; lr = s.lr; }
        internal void TakeOver(Transform old)
        {
            CopyFrom(old);
            parentT = old.parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(old)] = this;
            children.AddRange(old.children);
            foreach (var c in children) c.parentT = this;
            old.children.Clear();
        }
    }

    public class RectTransform : Transform
    {
        Vector2 size, piv = new Vector2(.5f, .5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        public Vector2 sizeDelta { get => size; set => size = value; }
        public Vector2 pivot { get => piv; set => piv = value; }
        /// <summary>
        /// The rect uses sizeDelta as its size, which in Unity holds only when the anchors meet at
        /// one point.
        /// </summary>
        public Rect rect => new Rect(-piv.x * size.x, -piv.y * size.y, size.x, size.y);
        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(size, piv);
            set
            {
                var d = value - offsetMin;
                size -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - piv);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(size, Vector2.one - piv);
            set
            {
                var d = value - offsetMax;
                size += d;
                anchoredPosition += Vector2.Scale(d, piv);
            }
        }
        /// <summary>
        /// The corners ignore rotation and scale, which Unity applies.
        /// </summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect; Vector3 p = position;
            corners[0] = p + new Vector3(r.xMin, r.yMin);
            corners[1] = p + new Vector3(r.xMin, r.yMax);
            corners[2] = p + new Vector3(r.xMax, r.yMax);
            corners[3] = p + new Vector3(r.xMax, r.yMin);
        }
        internal override void CopyFrom(Transform s)
        {
            base.CopyFrom(s);
            if (s is RectTransform r) { size = r.size; piv = r.piv; }
        }
    }

    // Overlay canvas: screen space equals world space.
    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam) =>
            rect.rect.Contains(screenPoint - (Vector2)rect.position);
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    public class Canvas : Behaviour
    {
        /// <summary>
        /// This is empty here, where Unity forces every canvas to update.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }
}

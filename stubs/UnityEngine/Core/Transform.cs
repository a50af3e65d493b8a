// Stand-in for Unity's Transform and RectTransform (engine is not available here): hierarchy, Find, siblings, position (no rotation maths).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 localPosition { get; set; }
        public Vector3 localEulerAngles { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;

        // World values: parent position plus the parent's world scale times the local position; angles add up.
        public Vector3 position
        {
            // Parent rotation is ignored here, whereas Unity also rotates the local position by
            // the parent's rotation.
            get => _parent == null ? localPosition : _parent.position + Mul(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : Div(value - _parent.position, _parent.lossyScale);
        }

        public Vector3 eulerAngles
        {
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        internal Vector3 lossyScale => _parent == null ? localScale : Mul(_parent.lossyScale, localScale);
        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public void Translate(Vector3 translation) => position += translation;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if ((object)p == _parent) return;
            Vector3 pos = position, angles = eulerAngles;
            bool was = go.activeInHierarchy;
            go.sceneId = (p ?? this).root.go.sceneId;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                eulerAngles = angles;
            }
            if (was != go.activeInHierarchy) Host.ActiveChanged(go, !was);
        }

        public Transform GetChild(int index)
        {
            // On a blank object the missing children are created up to the index, whereas Unity
            // throws for an index out of range.
            if (go.blank)
                while (children.Count <= index) Blank.NewChild(this, "child" + children.Count);
            return children[index];
        }

        // Path lookup below this transform; on a blank object the missing children are made.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                var next = t.children.FirstOrDefault(c => c.go.name == part);
                if (next == null && t.go.blank) next = Blank.NewChild(t, part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// A root always gives 0 here, whereas Unity gives its index among the scene's root
        /// objects.
        /// </summary>
        public int GetSiblingIndex() => _parent == null ? 0 : _parent.children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // A root is left where it is here, whereas Unity reorders it among the scene's root
            // objects.
            if (_parent == null) return;
            var list = _parent.children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        // Edges relative to the anchors: setting one edge keeps the other.
        public Vector2 offsetMin
        {
            get => anchoredPosition - Mul(sizeDelta, pivot);
            set
            {
                var max = offsetMax;
                sizeDelta = max - value;
                anchoredPosition = value + Mul(sizeDelta, pivot);
            }
        }

        public Vector2 offsetMax
        {
            get => anchoredPosition + Mul(sizeDelta, Vector2.one - pivot);
            set
            {
                var min = offsetMin;
                sizeDelta = value - min;
                anchoredPosition = min + Mul(sizeDelta, pivot);
            }
        }

        // Size: the parent's size between the anchors plus sizeDelta.
        public Rect rect
        {
            get
            {
                var size = sizeDelta;
                if (parent is RectTransform p) size += Mul(p.rect.size, anchorMax - anchorMin);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        static Vector2 Mul(Vector2 a, Vector2 b) => new Vector2(a.x * b.x, a.y * b.y);
    }
}

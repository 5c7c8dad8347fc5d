// Stand-in for the Unity engine's Transform and RectTransform: the hierarchy, local and world
// position, rotation and scale, and the rect of a UI element from its anchors, pivot and size.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps each transform's local position, rotation and scale, and derives world values by
    /// walking up the parent chain. RectTransform overrides localPosition to measure it from its
    /// anchors and pivot in the parent's rect. SetParent calls EngineLoop.Activate or Deactivate
    /// when a move changes whether the object is active in the hierarchy.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private Vector3 _localPosition;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value); }
        }

        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public int GetSiblingIndex()
        {
            // A root returns 0 here, while Unity returns its order among the scene's root objects.
            return _parent == null ? 0 : _parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            // Root transforms cannot be reordered in this stub, whereas Unity reorders them among
            // the scene's roots.
            if (_parent == null) return;
            _parent.children.Remove(this);
            _parent.children.Insert(Mathf.Clamp(index, 0, _parent.children.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        /// <summary>A descendant by name or by a path such as "a/b", inactive ones included.</summary>
        public Transform Find(string path)
        {
            var current = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in current.children)
                {
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public bool IsChildOf(Transform other)
        {
            for (var t = this; t != null; t = t._parent)
            {
                if (t == other) return true;
            }
            return false;
        }

        public void SetParent(Transform newParent)
        {
            SetParent(newParent, true);
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var position = this.position;
            var rotation = this.rotation;
            bool wasActive = gameObject.activeInHierarchy;
            // Unity refuses to make a transform a child of its own descendant, but nothing here
            // stops a parent cycle.
            SetParentSilently(newParent);
            // A RectTransform keeps its local values here instead of its world position, whereas
            // Unity keeps a RectTransform's world position too when worldPositionStays is true.
            if (worldPositionStays && !(this is RectTransform))
            {
                this.position = position;
                this.rotation = rotation;
            }
            bool isActive = gameObject.activeInHierarchy;
            if (wasActive && !isActive) EngineLoop.Deactivate(this);
            else if (!wasActive && isActive) EngineLoop.Activate(this);
        }

        internal void SetParentSilently(Transform newParent)
        {
            _parent?.children.Remove(this);
            _parent = newParent;
            newParent?.children.Add(this);
        }

        internal void CopyLocalFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localRotation = other._localRotation;
            _localScale = other._localScale;
            if (this is RectTransform rt && other is RectTransform ort) rt.CopyRectFrom(ort);
        }

        public virtual Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _localRotation; }
            set { _localRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return _localRotation.eulerAngles; }
            set { _localRotation = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale => _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale);

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
            set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        public Vector3 TransformPoint(Vector3 point)
        {
            // Applies the product of all scales before the world rotation, so it matches Unity
            // only when no transform is rotated beneath an ancestor with non-uniform scale.
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(rotation) * (point - position);
            var s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : local.x / s.x, s.y == 0 ? 0 : local.y / s.y, s.z == 0 ? 0 : local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void Rotate(Vector3 eulers)
        {
            _localRotation = _localRotation * Quaternion.Euler(eulers);
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        public enum Edge
        {
            Left,
            Right,
            Top,
            Bottom
        }

        private Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
        private Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
        private Vector2 _pivot = new Vector2(0.5f, 0.5f);
        private Vector2 _sizeDelta = new Vector2(100f, 100f);
        private Vector3 _anchoredPosition3D;

        internal void CopyRectFrom(RectTransform other)
        {
            _anchorMin = other._anchorMin;
            _anchorMax = other._anchorMax;
            _pivot = other._pivot;
            _sizeDelta = other._sizeDelta;
            _anchoredPosition3D = other._anchoredPosition3D;
        }

        public Vector2 anchorMin { get { return _anchorMin; } set { _anchorMin = value; } }
        public Vector2 anchorMax { get { return _anchorMax; } set { _anchorMax = value; } }
        public Vector2 pivot { get { return _pivot; } set { _pivot = value; } }
        public Vector2 sizeDelta { get { return _sizeDelta; } set { _sizeDelta = value; } }

        public Vector2 anchoredPosition
        {
            get { return new Vector2(_anchoredPosition3D.x, _anchoredPosition3D.y); }
            set { _anchoredPosition3D = new Vector3(value.x, value.y, _anchoredPosition3D.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return _anchoredPosition3D; }
            set { _anchoredPosition3D = value; }
        }

        private Rect ParentRect => parent is RectTransform p ? p.rect : new Rect(0, 0, 0, 0);

        public Rect rect
        {
            get
            {
                var parentRect = ParentRect;
                float w = parentRect.width * (_anchorMax.x - _anchorMin.x) + _sizeDelta.x;
                float h = parentRect.height * (_anchorMax.y - _anchorMin.y) + _sizeDelta.y;
                return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
            }
        }

        /// <summary>The point in the parent's rect that anchoredPosition is measured from.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                var p = ParentRect;
                return new Vector2(
                    p.x + p.width * Mathf.Lerp(_anchorMin.x, _anchorMax.x, _pivot.x),
                    p.y + p.height * Mathf.Lerp(_anchorMin.y, _anchorMax.y, _pivot.y));
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                var r = AnchorReference;
                return new Vector3(r.x + _anchoredPosition3D.x, r.y + _anchoredPosition3D.y, _anchoredPosition3D.z);
            }
            set
            {
                var r = AnchorReference;
                _anchoredPosition3D = new Vector3(value.x - r.x, value.y - r.y, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(_sizeDelta, _pivot); }
            set
            {
                var offset = value - offsetMin;
                _sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - _pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(_sizeDelta, Vector2.one - _pivot); }
            set
            {
                var offset = value - offsetMax;
                _sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, _pivot);
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var parentRect = ParentRect;
            int i = (int)axis;
            var s = _sizeDelta;
            float parentSize = i == 0 ? parentRect.width : parentRect.height;
            float span = i == 0 ? _anchorMax.x - _anchorMin.x : _anchorMax.y - _anchorMin.y;
            if (i == 0) s.x = size - parentSize * span;
            else s.y = size - parentSize * span;
            _sizeDelta = s;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            float anchor = end ? 1 : 0;
            if (axis == 0)
            {
                _anchorMin = new Vector2(anchor, _anchorMin.y);
                _anchorMax = new Vector2(anchor, _anchorMax.y);
                _sizeDelta = new Vector2(size, _sizeDelta.y);
                float x = end ? -inset - size * (1 - _pivot.x) : inset + size * _pivot.x;
                anchoredPosition = new Vector2(x, anchoredPosition.y);
            }
            else
            {
                _anchorMin = new Vector2(_anchorMin.x, anchor);
                _anchorMax = new Vector2(_anchorMax.x, anchor);
                _sizeDelta = new Vector2(_sizeDelta.x, size);
                float y = end ? -inset - size * (1 - _pivot.y) : inset + size * _pivot.y;
                anchoredPosition = new Vector2(anchoredPosition.x, y);
            }
        }

        public void GetLocalCorners(Vector3[] corners)
        {
            var r = rect;
            corners[0] = new Vector3(r.xMin, r.yMin, 0);
            corners[1] = new Vector3(r.xMin, r.yMax, 0);
            corners[2] = new Vector3(r.xMax, r.yMax, 0);
            corners[3] = new Vector3(r.xMax, r.yMin, 0);
        }

        public void GetWorldCorners(Vector3[] corners)
        {
            GetLocalCorners(corners);
            for (int i = 0; i < 4; i++) corners[i] = TransformPoint(corners[i]);
        }
    }
}

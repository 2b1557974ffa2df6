// Stand-in for the Unity engine: the hierarchy, positions and rotations; RectTransform's corners
// come from its position, size and pivot. The only layout: setting anchoredPosition on a
// RectTransform without a parent places its pivot at its anchor point (anchorMin times the
// screen's size) plus that offset. Children keep the positions that the host gives them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform _parent;

        public Transform()
        {
            localRotation = Quaternion.identity;
        }

        public Transform parent
        {
            get { return _parent; }
        }

        public Vector3 localPosition { get; set; }

        public Quaternion localRotation { get; set; }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + localPosition; }
            set { localPosition = _parent == null ? value : value - _parent.position; }
        }

        public Vector3 forward
        {
            get { return localRotation * Vector3.forward; }
        }

        public void SetParent(Transform parent)
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }

            _parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }

        /// <summary>A direct child by name, active or not.</summary>
        public Transform Find(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        }
    }

    public class RectTransform : Transform
    {
        private Vector2 _anchoredPosition;

        public RectTransform()
        {
            pivot = new Vector2(0.5f, 0.5f);
        }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            get { return _anchoredPosition; }
            set
            {
                _anchoredPosition = value;
                if (parent == null)
                {
                    position = new Vector3(anchorMin.x * Screen.width + value.x, anchorMin.y * Screen.height + value.y);
                }
            }
        }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; }

        /// <summary>Bottom left, top left, top right, bottom right, in screen pixels with y up.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            var left = position.x - pivot.x * sizeDelta.x;
            var bottom = position.y - pivot.y * sizeDelta.y;
            fourCornersArray[0] = new Vector3(left, bottom);
            fourCornersArray[1] = new Vector3(left, bottom + sizeDelta.y);
            fourCornersArray[2] = new Vector3(left + sizeDelta.x, bottom + sizeDelta.y);
            fourCornersArray[3] = new Vector3(left + sizeDelta.x, bottom);
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>Without a camera, a world point is its own screen point.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }
    }
}

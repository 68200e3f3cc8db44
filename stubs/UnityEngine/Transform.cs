// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine): hierarchy and placement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public void SetSiblingIndex(int index)
        {
            if (parentT is null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Min(index, parentT.children.Count), this);
        }

        public Vector3 position
        {
            get { return parentT is null ? localPosition : parentT.localToWorldMatrix.MultiplyPoint(localPosition); }
            set { localPosition = parentT is null ? value : parentT.worldToLocalMatrix.MultiplyPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT is null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return parentT is null ? local : parentT.localToWorldMatrix * local;
            }
        }

        // The inverse of TRS, built as S^-1 * R^-1 * T^-1.
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var s = localScale;
                var inverse = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1 / s.x, 1 / s.y, 1 / s.z))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(localRotation), Vector3.one)
                    * Matrix4x4.TRS(-localPosition, Quaternion.identity, Vector3.one);
                return parentT is null ? inverse : inverse * parentT.worldToLocalMatrix;
            }
        }

        // Self space: the turn is applied after the current rotation.
        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        // worldPositionStays keeps world position, rotation and scale; otherwise the local values are kept.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            if (p is null) gameObject.sceneRef = Root.gameObject.sceneRef;
            if (!(parentT is null)) parentT.children.Remove(this);
            parentT = p;
            if (!(p is null)) p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = p is null ? Vector3.one : p.LossyScale;
                localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
            }
            Engine.Refresh(gameObject);
        }

        internal Transform Root { get { return parentT is null ? this : parentT.Root; } }
        internal Vector3 LossyScale { get { return parentT is null ? localScale : Vector3.Scale(parentT.LossyScale, localScale); } }
    }

    // The anchored position is the local x and y.
    public class RectTransform : Transform
    {
        /// <summary>
        /// Unity measures this from the anchor reference point, so it matches the local position
        /// only when the anchors sit at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}

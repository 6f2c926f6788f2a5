// Stand-in for Unity's Transform (Unity cannot be had here): a child follows its parent's
// position, rotation and scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform parent { get; private set; }

        /// <summary>
        /// Keeps the local values, so the child takes its place relative to the new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        /// <summary>
        /// Turns by the given degrees in local space.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        /// <summary>
        /// Moves by the translation turned by this transform's rotation (local space).
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, point);
            return parent == null ? inParent : parent.TransformPoint(inParent);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = parent == null ? point : parent.InverseTransformPoint(point);
            Vector3 turned = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(turned.x / localScale.x, turned.y / localScale.y, turned.z / localScale.z);
        }

        /// <summary>
        /// The size of one local unit in the world, without its sign.
        /// </summary>
        internal Vector3 WorldSize()
        {
            Vector3 size = new Vector3(Mathf.Abs(localScale.x), Mathf.Abs(localScale.y), Mathf.Abs(localScale.z));
            return parent == null ? size : Vector3.Scale(parent.WorldSize(), size);
        }
    }
}

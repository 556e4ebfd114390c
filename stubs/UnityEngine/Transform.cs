/*
 * Stand-in for the Unity engine (UnityEngine): Transform. World position and rotation follow the
 * parents' position, rotation and scale; setting the parent keeps the world pose.
 */
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        private readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 localPosition { get; set; } = Vector3.zero;

        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                if (parentTransform is object)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is object)
                    value.children.Add(this);
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = value is object ? value.lossyScale : Vector3.one;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
        }

        public Vector3 position
        {
            get { return parentTransform is object ? parentTransform.TransformPoint(localPosition) : localPosition; }
            set { localPosition = parentTransform is object ? parentTransform.InverseTransformPoint(value) : value; }
        }

        public Quaternion rotation
        {
            get { return parentTransform is object ? parentTransform.rotation * localRotation : localRotation; }
            set { localRotation = parentTransform is object ? Quaternion.Inverse(parentTransform.rotation) * value : value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public int childCount { get { return children.Count; } }

        internal Vector3 lossyScale
        {
            get { return parentTransform is object ? Vector3.Scale(parentTransform.lossyScale, localScale) : localScale; }
        }

        /// <summary>The direct child with that name.</summary>
        public Transform Find(string name)
        {
            // Unity's Transform.Find also takes a slash-separated path to a deeper descendant;
            // this stub matches only the name of a direct child, so a path finds nothing.
            foreach (Transform child in children)
                if (child.name == name)
                    return child;
            return null;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        /// <summary>
        /// TransformPoint and InverseTransformPoint are public in Unity; here they are private, so
        /// scripts can't call them.
        /// </summary>
        private Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        private Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 scale = lossyScale;
            return new Vector3(local.x / scale.x, local.y / scale.y, local.z / scale.z);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}

// Stand-in for Unity's Transform: position, a parent and yaw and pitch. A parent's rotation and scale are left
// out of its children's positions.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localEulerAngles;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get { return (object)parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = (object)parentTransform == null ? value : value - parentTransform.position; }
        }

        public Vector3 eulerAngles
        {
            // Angles add per axis and are never wrapped into 0 to 360, unlike Unity, which
            // composes rotations and reports angles in that range.
            get { return (object)parentTransform == null ? localEulerAngles : parentTransform.eulerAngles + localEulerAngles; }
            set { localEulerAngles = (object)parentTransform == null ? value : value - parentTransform.eulerAngles; }
        }

        public Vector3 forward
        {
            get
            {
                float yaw = eulerAngles.y * Mathf.Deg2Rad;
                float pitch = eulerAngles.x * Mathf.Deg2Rad;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 worldPosition = position;
                Attach(value);
                position = worldPosition;
            }
        }

        internal void Attach(Transform newParent)
        {
            if ((object)parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = newParent;
            if ((object)newParent != null) newParent.children.Add(this);
        }

        public Transform FindChild(string name) { return children.Find(c => c.gameObject.name == name); }

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = (float)Math.Atan2(d.x, d.z) / Mathf.Deg2Rad;
            float pitch = (float)-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) / Mathf.Deg2Rad;
            eulerAngles = new Vector3(pitch, yaw, 0);
        }
    }
}

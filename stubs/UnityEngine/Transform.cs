// Stand-in for the Unity engine's Transform and RectTransform: positions without rotation or
// scale applied (world = parent's + local).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        public Transform parent { get; private set; }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Transform GetChild(int index) { return children[index]; }

        /// <summary>Keeps the world position, as Unity's default does.</summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            position = world;
            gameObject.Refresh();
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { eulerAngles += new Vector3(xAngle, yAngle, zAngle); }
        /// <summary>
        /// Moves along world axes in this stub, while Unity's default Space.Self moves along the
        /// object's rotated local axes.
        /// </summary>
        public void Translate(Vector3 translation) { position += translation; }

        internal override void ResetState()
        {
            children = new List<Transform>();
            parent = null;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 offsetMin;
        public Vector2 offsetMax;
    }
}

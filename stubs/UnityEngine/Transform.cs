// Stand-in for the Unity engine (not Unity's code): the transform hierarchy; a child follows its parent.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] Transform parent_transform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return parent_transform; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children match by name here; Unity also accepts a slash-separated path.
        /// </summary>
        public Transform Find(string name) { return children.Find(c => c.name == name); }
        public int GetSiblingIndex() { return parent_transform == null ? 0 : parent_transform.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parent_transform == null) return;
            parent_transform.children.Remove(this);
            parent_transform.children.Insert(Math.Min(index, parent_transform.children.Count), this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetParent(Transform new_parent)
        {
            Vector3 world_position = position;
            Quaternion world_rotation = rotation;
            if (parent_transform != null) parent_transform.children.Remove(this);
            parent_transform = new_parent;
            if (new_parent != null) new_parent.children.Add(this);
            position = world_position;
            rotation = world_rotation;
        }

        public Vector3 position
        {
            // Scale is never applied to positions in this stub, unlike Unity.
            get { return parent_transform == null ? localPosition : parent_transform.position + parent_transform.rotation * localPosition; }
            set { localPosition = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * (value - parent_transform.position); }
        }

        public Quaternion rotation
        {
            get { return parent_transform == null ? localRotation : parent_transform.rotation * localRotation; }
            set { localRotation = parent_transform == null ? value : Quaternion.Inverse(parent_transform.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target) { rotation = Quaternion.LookRotation(target - position); }
        public void Translate(float x, float y, float z) { position += rotation * new Vector3(x, y, z); }
        public void Translate(float x, float y, float z, Transform relativeTo) { position += relativeTo.rotation * new Vector3(x, y, z); }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Not linked to position here, unlike Unity, where it places the transform relative to its
        /// anchors.
        /// </summary>
        public Vector3 anchoredPosition3D;
        public Vector2 sizeDelta;

        public Vector2 anchoredPosition
        {
            get { return anchoredPosition3D; }
            set { anchoredPosition3D = new Vector3(value.x, value.y, anchoredPosition3D.z); }
        }
    }
}

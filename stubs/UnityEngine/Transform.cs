// Stand-in for UnityEngine's Transform (Unity is not available here): local position/rotation/scale under a parent, world values derived through the parents.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Stores local position, rotation and scale plus a list of children, and works out each world
    /// value by walking up the parent chain every time it is read.
    /// </summary>
    public class Transform : Component
    {
        Vector3 localPositionValue = Vector3.zero;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        internal Transform()
        {
        }

        internal List<Transform> Children
        {
            get { return children; }
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>The product of the scales up the chain (rotation skew ignored, as an approximation like Unity's).</summary>
        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        /// <summary>Setting moves this under the value (null: to the root), keeping the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Transform parent = value;
                if (IsNull(parent))
                {
                    parent = null;
                }
                if (ReferenceEquals(parent, parentTransform))
                {
                    return;
                }
                if (parent != null && (parent == this || parent.IsDescendantOf(this)))
                {
                    Debug.LogError("SetParent: " + name + " cannot be parented to itself or to one of its children");
                    return;
                }
                if (parent != null && parent.gameObject.IsPrefabAsset != gameObject.IsPrefabAsset)
                {
                    Debug.LogError("SetParent: a prefab asset and a scene object cannot be parented to each other (" + name + ")");
                    return;
                }
                Vector3 worldPosition = position;
                Quaternion worldRotation = rotation;
                Vector3 worldScale = lossyScale;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = parent;
                if (parent != null)
                {
                    parent.children.Add(this);
                }
                position = worldPosition;
                rotation = worldRotation;
                localScaleValue = parent == null ? worldScale : DivideScale(worldScale, parent.lossyScale);
                EngineLoop.RefreshActivation(gameObject);
            }
        }

        /// <summary>Removes this from its parent's children without any world-space bookkeeping (for Destroy).</summary>
        internal void DetachFromParent()
        {
            if (!ReferenceEquals(parentTransform, null))
            {
                parentTransform.children.Remove(this);
                parentTransform = null;
            }
        }

        /// <summary>Appends this as the last child of parent, keeping the local values (for the prefab loader and Instantiate).</summary>
        internal void AttachTo(Transform parent)
        {
            DetachFromParent();
            parentTransform = parent;
            parent.children.Add(this);
        }

        bool IsDescendantOf(Transform ancestor)
        {
            for (Transform t = parentTransform; t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, ancestor))
                {
                    return true;
                }
            }
            return false;
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>A direct child by name (inactive ones too).</summary>
        public Transform Find(string name)
        {
            // Matches only the exact name of a direct child, unlike Unity's Find, which also takes
            // a slash-separated path down through the children, such as "Arm/Hand".
            foreach (Transform child in children)
            {
                if (child.name == name)
                {
                    return child;
                }
            }
            return null;
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 inParent = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, position);
            return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 inParent = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
            return DivideScale(Quaternion.Inverse(localRotationValue) * (inParent - localPositionValue), localScaleValue);
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
                return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get { return localToWorldMatrix.inverse; }
        }

        static Vector3 DivideScale(Vector3 v, Vector3 scale)
        {
            return new Vector3(
                scale.x == 0f ? 0f : v.x / scale.x,
                scale.y == 0f ? 0f : v.y / scale.y,
                scale.z == 0f ? 0f : v.z / scale.z);
        }
    }
}

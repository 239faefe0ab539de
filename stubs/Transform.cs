// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy, local and world poses, rects.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

    public enum Space {
        World,
        Self
    }

    public class Transform : Component, IEnumerable {
        [NonSerialized] private Transform parentTransform;
        [NonSerialized] internal List<Transform> childList = new List<Transform>();
        private Vector3 localPositionValue = Vector3.zero;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        public Vector3 localPosition {
            get { return localPositionValue; }
            set { localPositionValue = value; }
        }

        public Quaternion localRotation {
            get { return localRotationValue; }
            set { localRotationValue = value; }
        }

        public Vector3 localScale {
            get { return localScaleValue; }
            set { localScaleValue = value; }
        }

        public Vector3 localEulerAngles {
            get { return localRotationValue.eulerAngles; }
            set { localRotationValue = Quaternion.Euler(value); }
        }

        public Vector3 position {
            get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
            set { localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation {
            get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
            set { localRotationValue = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Scales are multiplied axis by axis and rotations are ignored, so under a rotated,
        /// unevenly scaled ancestor this can differ from Unity's lossyScale, which is taken from
        /// the world matrix.
        /// </summary>
        public Vector3 lossyScale {
            get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
        }

        public Transform parent {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount {
            get { return childList.Count; }
        }

        public Vector3 TransformPoint(Vector3 point) {
            Vector3 v = localRotationValue * Vector3.Scale(localScaleValue, point) + localPositionValue;
            return parentTransform == null ? v : parentTransform.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 point) {
            Vector3 v = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            v = Quaternion.Inverse(localRotationValue) * (v - localPositionValue);
            return new Vector3(divide(v.x, localScaleValue.x), divide(v.y, localScaleValue.y), divide(v.z, localScaleValue.z));
        }

        private static float divide(float a, float b) {
            return b == 0 ? 0 : a / b;
        }

        public Vector3 TransformDirection(Vector3 direction) {
            return rotation * direction;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) {
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        }

        public void SetParent(Transform parent) {
            SetParent(parent, true);
        }

        /// <summary>
        /// With worldPositionStays the world position, rotation and scale are kept.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays) {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool was = gameObject.activeInHierarchy;
            setParentRaw(parent);
            if (worldPositionStays) {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                localScaleValue = new Vector3(divide(worldScale.x, ps.x), divide(worldScale.y, ps.y), divide(worldScale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) {
                EngineHost.hierarchyActiveChanged(gameObject, !was);
            }
        }

        internal void setParentRaw(Transform parent) {
            if (parentTransform != null) {
                parentTransform.childList.Remove(this);
            }
            parentTransform = parent;
            if (parent != null) {
                parent.childList.Add(this);
            }
        }

        /// <summary>
        /// Puts another transform in this one's place, with its pose, parent and children.
        /// </summary>
        internal void replaceWith(Transform other) {
            other.localPositionValue = localPositionValue;
            other.localRotationValue = localRotationValue;
            other.localScaleValue = localScaleValue;
            other.parentTransform = parentTransform;
            if (parentTransform != null) {
                parentTransform.childList[parentTransform.childList.IndexOf(this)] = other;
            }
            other.childList = childList;
            foreach (Transform child in childList) {
                child.parentTransform = other;
            }
            childList = new List<Transform>();
            parentTransform = null;
        }

        public Transform GetChild(int index) {
            return childList[index];
        }

        /// <summary>
        /// A child by name, or a path of names separated by '/'; inactive children are found too.
        /// </summary>
        public Transform Find(string name) {
            Transform current = this;
            foreach (string part in name.Split('/')) {
                Transform next = null;
                foreach (Transform child in current.childList) {
                    if (child.name == part && !child.destroyed) {
                        next = child;
                        break;
                    }
                }
                if (next == null) {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name) {
            return Find(name);
        }

        /// <summary>
        /// A transform without a parent gives 0 here, whereas Unity returns its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() {
            return parentTransform == null ? 0 : parentTransform.childList.IndexOf(this);
        }

        public void SetSiblingIndex(int index) {
            if (parentTransform != null) {
                List<Transform> list = parentTransform.childList;
                list.Remove(this);
                list.Insert(Mathf.Clamp(index, 0, list.Count), this);
            }
        }

        public void SetAsLastSibling() {
            SetSiblingIndex(int.MaxValue);
        }

        /// <summary>
        /// Enumerates a copy of the child list taken at the call, so reparenting children inside a
        /// foreach skips none of them; Unity's enumerator reads the live list by index.
        /// </summary>
        public IEnumerator GetEnumerator() {
            return childList.ToArray().GetEnumerator();
        }
    }

    /// <summary>
    /// The rect is the size around the pivot; anchors are kept as values and the size is sizeDelta.
    /// </summary>
    public sealed class RectTransform : Transform {
        public enum Axis {
            Horizontal,
            Vertical
        }

        private Vector2 sizeDeltaValue = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);

        public Vector2 sizeDelta {
            get { return sizeDeltaValue; }
            set {
                if (value != sizeDeltaValue) {
                    sizeDeltaValue = value;
                    SendMessage("OnRectTransformDimensionsChange");
                }
            }
        }

        /// <summary>
        /// Built from sizeDelta and pivot only. In Unity the rect also depends on the anchors and
        /// the parent's rect, so the two agree only when anchorMin equals anchorMax;
        /// SetSizeWithCurrentAnchors below likewise always writes sizeDelta.
        /// </summary>
        public Rect rect {
            get { return new Rect(-pivot.x * sizeDeltaValue.x, -pivot.y * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y); }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size) {
            sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDeltaValue.y) : new Vector2(sizeDeltaValue.x, size);
        }
    }
}

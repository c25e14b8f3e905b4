// Engine stand-in: Transform — the hierarchy (parent, children, siblings) with local position, rotation and
// scale; world values and the Transform*/InverseTransform* conversions are computed through the parents.
// Setting a parent keeps the world pose unless asked not to, and updates activeInHierarchy below it.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		[NonSerialized] internal Vector3 localPositionValue = Vector3.zero;
		[NonSerialized] internal Quaternion localRotationValue = Quaternion.identity;
		[NonSerialized] internal Vector3 localScaleValue = Vector3.one;

		protected Transform() { }

		// ---- local values ----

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
			set { localRotation = Quaternion.Euler(value); }
		}

		// ---- world values ----

		public Vector3 position {
			get { return parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue); }
		}

		public Vector3 right {
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		// ---- conversions ----

		static Vector3 Divide(Vector3 v, Vector3 s) {
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, position);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
		}

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		// ---- moving ----

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo) {
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotationValue * turn;
			else rotation = turn * rotation;
		}

		// ---- hierarchy ----

		public Transform parent {
			get { return parentTransform; }
			// Unity also warns when a RectTransform's parent is set through this property, but
			// this stub sets it without a warning.
			set { SetParent(value, true); }
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, parentTransform)) return;
			if (parent != null && parent.IsChildOf(this)) {
				Debug.LogError("Cannot make " + name + " a child of its own child " + parent.name);
				return;
			}
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null) Runtime.RemoveRef(parentTransform.children, this);
			parentTransform = parent;
			if (parent != null) parent.children.Add(this);
			if (worldPositionStays) {
				position = worldPosition;
				rotation = worldRotation;
				localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}
			owner.UpdateActiveInHierarchy();
		}

		// Sets the parent without touching local values or lifecycle (used while cloning).
		internal void AttachRaw(Transform parent) {
			parentTransform = parent;
			parent.children.Add(this);
		}

		public Transform root {
			get {
				Transform t = this;
				while (t.parentTransform != null) t = t.parentTransform;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		public Transform Find(string n) {
			if (n == null) return null;
			Transform current = this;
			foreach (string part in n.Split('/')) {
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (Transform child in current.children)
					if (child.name == part) { next = child; break; }
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		// Old name of Find.
		public Transform FindChild(string n) { return Find(n); }

		public bool IsChildOf(Transform parent) {
			if (parent == null) return false;
			for (Transform t = this; t != null; t = t.parentTransform)
				if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		public void SetSiblingIndex(int index) {
			// A root transform keeps its place here, while Unity also orders a scene's root
			// objects by sibling index.
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			Runtime.RemoveRef(list, this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// Direct children; a snapshot, so children may be reparented or destroyed while enumerating.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}

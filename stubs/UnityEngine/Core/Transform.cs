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

		public bool hasChanged { get; set; } = true;

		// ---- local values ----

		public Vector3 localPosition {
			get { return localPositionValue; }
			set { localPositionValue = value; hasChanged = true; }
		}

		public Quaternion localRotation {
			get { return localRotationValue; }
			set { localRotationValue = value; hasChanged = true; }
		}

		public Vector3 localScale {
			get { return localScaleValue; }
			set { localScaleValue = value; hasChanged = true; }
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

		public Vector3 up {
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation) {
			this.position = position;
			this.rotation = rotation;
		}

		public Matrix4x4 localToWorldMatrix {
			get {
				Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
				return parentTransform == null ? local : parentTransform.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		// ---- conversions ----

		static Vector3 Divide(Vector3 v, Vector3 s) {
			return new Vector3(s.x == 0f ? 0f : v.x / s.x, s.y == 0f ? 0f : v.y / s.y, s.z == 0f ? 0f : v.z / s.z);
		}

		public Vector3 TransformPoint(Vector3 position) {
			Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, position);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}

		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

		public Vector3 InverseTransformPoint(Vector3 position) {
			Vector3 p = parentTransform == null ? position : parentTransform.InverseTransformPoint(position);
			return Divide(Quaternion.Inverse(localRotationValue) * (p - localPositionValue), localScaleValue);
		}

		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 direction) { return Quaternion.Inverse(rotation) * direction; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }

		public Vector3 TransformVector(Vector3 vector) {
			Vector3 v = localRotationValue * Vector3.Scale(localScaleValue, vector);
			return parentTransform == null ? v : parentTransform.TransformVector(v);
		}

		public Vector3 InverseTransformVector(Vector3 vector) {
			Vector3 v = parentTransform == null ? vector : parentTransform.InverseTransformVector(vector);
			return Divide(Quaternion.Inverse(localRotationValue) * v, localScaleValue);
		}

		// ---- moving ----

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo) {
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

		public void Translate(Vector3 translation, Transform relativeTo) {
			if (relativeTo != null) position += relativeTo.TransformDirection(translation);
			else position += translation;
		}

		public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }

		public void Rotate(Vector3 eulers, Space relativeTo) {
			Quaternion turn = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self) localRotation = localRotationValue * turn;
			else rotation = turn * rotation;
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self) localRotation = localRotationValue * turn;
			else rotation = turn * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public void LookAt(Transform target) { if (target != null) LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target != null) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(direction, worldUp);
		}

		// ---- hierarchy ----

		public Transform parent {
			get { return parentTransform; }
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
			hasChanged = true;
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

		public Transform GetChild(int index) {
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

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

		public void DetachChildren() {
			foreach (Transform child in children.ToArray()) child.SetParent(null, true);
		}

		public int GetSiblingIndex() { return parentTransform == null ? 0 : Runtime.IndexOfRef(parentTransform.children, this); }

		public void SetSiblingIndex(int index) {
			if (parentTransform == null) return;
			List<Transform> list = parentTransform.children;
			Runtime.RemoveRef(list, this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		// Direct children; a snapshot, so children may be reparented or destroyed while enumerating.
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	public class UnityException : Exception {
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException() { }
		public MissingReferenceException(string message) : base(message) { }
	}
}

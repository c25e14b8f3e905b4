// Engine stand-in: RectTransform — a Transform with plain UI rectangle values: sizeDelta, pivot, anchors;
// anchoredPosition is the local x/y; rect is made from sizeDelta around the pivot.
using System;

namespace UnityEngine {
	public sealed class RectTransform : Transform {
		public enum Axis { Horizontal = 0, Vertical = 1 }
		public enum Edge { Left = 0, Right = 1, Top = 2, Bottom = 3 }

		[NonSerialized] internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		[NonSerialized] internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		[NonSerialized] internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		[NonSerialized] internal Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);

		RectTransform() { }

		public Vector2 sizeDelta {
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		public Vector2 pivot {
			get { return pivotValue; }
			set { pivotValue = value; }
		}

		public Vector2 anchorMin {
			get { return anchorMinValue; }
			set { anchorMinValue = value; }
		}

		public Vector2 anchorMax {
			get { return anchorMaxValue; }
			set { anchorMaxValue = value; }
		}

		public Vector2 anchoredPosition {
			get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D {
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 offsetMin {
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - sizeDeltaValue.x * pivotValue.x, a.y - sizeDeltaValue.y * pivotValue.y); }
			set {
				Vector2 max = offsetMax;
				sizeDeltaValue = new Vector2(max.x - value.x, max.y - value.y);
				anchoredPosition = new Vector2(value.x + sizeDeltaValue.x * pivotValue.x, value.y + sizeDeltaValue.y * pivotValue.y);
			}
		}

		public Vector2 offsetMax {
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + sizeDeltaValue.x * (1f - pivotValue.x), a.y + sizeDeltaValue.y * (1f - pivotValue.y)); }
			set {
				Vector2 min = offsetMin;
				sizeDeltaValue = new Vector2(value.x - min.x, value.y - min.y);
				anchoredPosition = new Vector2(min.x + sizeDeltaValue.x * pivotValue.x, min.y + sizeDeltaValue.y * pivotValue.y);
			}
		}

		public Rect rect {
			get { return new Rect(-pivotValue.x * sizeDeltaValue.x, -pivotValue.y * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y); }
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size) {
			if (axis == Axis.Horizontal) sizeDeltaValue = new Vector2(size, sizeDeltaValue.y);
			else sizeDeltaValue = new Vector2(sizeDeltaValue.x, size);
		}

		public void ForceUpdateRectTransforms() { }

		public void GetLocalCorners(Vector3[] fourCornersArray) {
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.xMin, r.yMin, 0f);
			fourCornersArray[1] = new Vector3(r.xMin, r.yMax, 0f);
			fourCornersArray[2] = new Vector3(r.xMax, r.yMax, 0f);
			fourCornersArray[3] = new Vector3(r.xMax, r.yMin, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray) {
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++) fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
		}

		// Copies the rectangle values (used when cloning and when a Transform is replaced).
		internal void CopyRectFrom(RectTransform other) {
			sizeDeltaValue = other.sizeDeltaValue;
			pivotValue = other.pivotValue;
			anchorMinValue = other.anchorMinValue;
			anchorMaxValue = other.anchorMaxValue;
		}
	}
}

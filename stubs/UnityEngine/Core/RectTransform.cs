// Engine stand-in: RectTransform — a Transform with a UI rectangle: rect is made from sizeDelta around the pivot.
using System;

namespace UnityEngine {
	public sealed class RectTransform : Transform {
		[NonSerialized] internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		[NonSerialized] internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);

		RectTransform() { }

		public Vector2 sizeDelta {
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		public Rect rect {
			get { return new Rect(-pivotValue.x * sizeDeltaValue.x, -pivotValue.y * sizeDeltaValue.y, sizeDeltaValue.x, sizeDeltaValue.y); }
		}

		// Copies the rectangle values (used when cloning and when a Transform is replaced).
		internal void CopyRectFrom(RectTransform other) {
			sizeDeltaValue = other.sizeDeltaValue;
			pivotValue = other.pivotValue;
		}
	}
}

// Engine stand-in: AnimationClip, a set of float curves bound to members of objects below the
// animated object (relative path, component type, member name) plus events. Its length is the time of
// its last key or event.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public WrapMode wrapMode = WrapMode.Default;

		internal readonly List<CurveBinding> bindings = new List<CurveBinding>();
		readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
		// Bumped when the curves change, so states drop what they resolved.
		[NonSerialized] internal int curveVersion;

		public AnimationClip() { name = ""; }

		public float length
		{
			get
			{
				float end = 0f;
				foreach (CurveBinding b in bindings)
					if (b.curve.length > 0) end = Mathf.Max(end, b.curve[b.curve.length - 1].time);
				foreach (AnimationEvent e in eventList) end = Mathf.Max(end, e.time);
				return end;
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) return;
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > evt.time) i--;
			eventList.Insert(i, evt);
		}

		// relativePath: "" for the animated object itself, else a child path; propertyName: a field or
		// property, with ".x"-style parts ("m_LocalPosition.x", a script's bool field). Null curve: removed.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			relativePath = relativePath ?? "";
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null) bindings.Add(new CurveBinding { path = relativePath, type = type, property = propertyName, curve = curve });
			curveVersion++;
		}

		internal List<AnimationEvent> EventList { get { return eventList; } }
	}

	internal class CurveBinding
	{
		public string path;
		public Type type;
		public string property;
		public AnimationCurve curve;
	}
}

// Engine stand-in: AnimationClip, a set of float curves bound to members of objects below the
// animated object (relative path, component type, member name) plus events. Its length is the time of
// its last key or event.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float frameRate = 60f;
		public WrapMode wrapMode = WrapMode.Default;
		public bool legacy = true;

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

		public bool empty { get { return bindings.Count == 0; } }

		public AnimationEvent[] events
		{
			get { return eventList.ToArray(); }
			set
			{
				eventList.Clear();
				if (value != null)
					foreach (AnimationEvent e in value) AddEvent(e);
			}
		}

		public void AddEvent(AnimationEvent evt)
		{
			if (evt == null) return;
			int i = eventList.Count;
			while (i > 0 && eventList[i - 1].time > evt.time) i--;
			eventList.Insert(i, evt);
		}

		// relativePath: "" for the animated object itself, else a child path like "Hitbox" or "a/b".
		// type: Transform, GameObject or a component type. propertyName: a field or property, with
		// ".x"/".y"/... for a part of a vector, quaternion or colour ("m_LocalPosition.x",
		// "localPosition.x", "m_Enabled", a script's bool field...). A null curve removes the binding.
		public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
		{
			relativePath = relativePath ?? "";
			bindings.RemoveAll(b => b.path == relativePath && b.type == type && b.property == propertyName);
			if (curve != null) bindings.Add(new CurveBinding { path = relativePath, type = type, property = propertyName, curve = curve });
			curveVersion++;
		}

		public void ClearCurves()
		{
			bindings.Clear();
			curveVersion++;
		}

		public void EnsureQuaternionContinuity() { }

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

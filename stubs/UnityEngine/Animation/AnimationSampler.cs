// Engine stand-in: how legacy animation reaches the objects it drives. A clip's curve binding
// (relative path, type, member) is resolved once per state to a component below the Animation and a
// field or property (found by name at any access level; "m_Size" also tries "size", "m_Enabled"
// "enabled", "localEulerAnglesRaw" "localEulerAngles"); a ".x"-style suffix writes one part of a
// vector, quaternion or colour. Bools take value > 0.5, ints the rounded value. The parts written in
// one sample are gathered and set once per member. Also: the argument an animation event passes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal class ResolvedCurve
	{
		public CurveBinding binding;
		public Object target;          // a Component, or the GameObject for "m_IsActive"
		public MemberInfo member;      // null for GameObject activity
		public Type memberType;
		public FieldInfo part;         // the ".x" part, or null
	}

	internal static class AnimationSampler
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MemberInfo> members = new Dictionary<(Type, string), MemberInfo>();
		static readonly Dictionary<(Type, string), MethodInfo> eventMethods = new Dictionary<(Type, string), MethodInfo>();

		internal static void Apply(Animation animation, AnimationState state, float time)
		{
			AnimationClip clip = state.clip;
			if (state.resolved == null || state.resolvedVersion != clip.curveVersion)
			{
				state.resolved = new List<ResolvedCurve>();
				foreach (CurveBinding b in clip.bindings) state.resolved.Add(new ResolvedCurve { binding = b });
				state.resolvedVersion = clip.curveVersion;
			}

			// Values gathered per (target, member), written once at the end.
			List<KeyValuePair<ResolvedCurve, object>> pending = new List<KeyValuePair<ResolvedCurve, object>>();
			foreach (ResolvedCurve r in state.resolved)
			{
				if (r.target == null && !Resolve(animation.transform, r)) continue;
				float value = r.binding.curve.Evaluate(time);
				if (r.member == null)
				{
					bool active = value > 0.5f;
					GameObject go = (GameObject)r.target;
					if (go.activeSelf != active) go.SetActive(active);
					continue;
				}
				int index = pending.FindIndex(p => p.Key.target == r.target && p.Key.member == r.member);
				object current = index >= 0 ? pending[index].Value : (r.part != null ? Get(r) : null);
				if (r.part != null)
				{
					r.part.SetValue(current, Convert(value, r.part.FieldType));
				}
				else current = Convert(value, r.memberType);
				if (index >= 0) pending[index] = new KeyValuePair<ResolvedCurve, object>(pending[index].Key, current);
				else pending.Add(new KeyValuePair<ResolvedCurve, object>(r, current));
			}
			foreach (KeyValuePair<ResolvedCurve, object> p in pending)
			{
				if (p.Key.target == null) continue;
				try
				{
					Set(p.Key, p.Value);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		static bool Resolve(Transform root, ResolvedCurve r)
		{
			CurveBinding b = r.binding;
			if (root == null || b.type == null || string.IsNullOrEmpty(b.property)) return false;
			Transform t = b.path.Length == 0 ? root : root.Find(b.path);
			if (t == null) return false;

			string[] parts = b.property.Split('.');
			if (b.type == typeof(GameObject))
			{
				if (parts[0] != "m_IsActive" && parts[0] != "isActive" && parts[0] != "active") return false;
				r.target = t.gameObject;
				r.member = null;
				return true;
			}

			Component c = b.type == typeof(Transform) ? t : t.GetComponent(b.type);
			if (c == null) return false;
			MemberInfo m = Member(c.GetType(), parts[0]);
			if (m == null) return false;
			Type type = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
			FieldInfo part = null;
			if (parts.Length > 1)
			{
				part = type.GetField(parts[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (part == null || !type.IsValueType) return false;
			}
			r.target = c;
			r.member = m;
			r.memberType = type;
			r.part = part;
			return true;
		}

		// A field, or a property with a setter, by name on the type or its bases.
		static MemberInfo Member(Type type, string name)
		{
			MemberInfo found;
			if (members.TryGetValue((type, name), out found)) return found;
			found = FindMember(type, name);
			if (found == null && name.StartsWith("m_") && name.Length > 2)
				found = FindMember(type, char.ToLowerInvariant(name[2]) + name.Substring(3));
			if (found == null && (name.EndsWith("Raw") || name.EndsWith("Baked")))
				found = FindMember(type, name.Substring(0, name.Length - (name.EndsWith("Raw") ? 3 : 5)));
			members[(type, name)] = found;
			return found;
		}

		static MemberInfo FindMember(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Declared);
				if (f != null && !f.IsInitOnly && !f.IsLiteral) return f;
				PropertyInfo p = t.GetProperty(name, Declared);
				if (p != null && p.CanWrite && p.CanRead && p.GetIndexParameters().Length == 0) return p;
			}
			return null;
		}

		static object Get(ResolvedCurve r)
		{
			FieldInfo f = r.member as FieldInfo;
			return f != null ? f.GetValue(r.target) : ((PropertyInfo)r.member).GetValue(r.target);
		}

		static void Set(ResolvedCurve r, object value)
		{
			FieldInfo f = r.member as FieldInfo;
			if (f != null) f.SetValue(r.target, value);
			else ((PropertyInfo)r.member).SetValue(r.target, value);
		}

		static object Convert(float value, Type type)
		{
			if (type == typeof(float)) return value;
			if (type == typeof(bool)) return value > 0.5f;
			if (type == typeof(int)) return Mathf.RoundToInt(value);
			if (type == typeof(double)) return (double)value;
			if (type.IsEnum) return Enum.ToObject(type, Mathf.RoundToInt(value));
			return System.Convert.ChangeType(value, type);
		}

		// ---- Animation events ----

		// The parameter type of the first receiving method on the object's scripts (null: none).
		internal static Type EventParameter(GameObject go, string name, out bool found)
		{
			found = false;
			foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
			{
				if (mb == null) continue;
				MethodInfo m = EventMethod(mb.GetType(), name);
				if (m == null) continue;
				found = true;
				ParameterInfo[] ps = m.GetParameters();
				return ps.Length == 0 ? null : ps[0].ParameterType;
			}
			return null;
		}

		static MethodInfo EventMethod(Type type, string name)
		{
			MethodInfo found;
			if (eventMethods.TryGetValue((type, name), out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
			eventMethods[(type, name)] = found;
			return found;
		}

		internal static object EventArgument(AnimationEvent e, Type parameter)
		{
			if (parameter == typeof(string)) return e.stringParameter;
			if (parameter == typeof(float)) return e.floatParameter;
			if (parameter == typeof(int)) return e.intParameter;
			if (parameter.IsEnum) return Enum.ToObject(parameter, e.intParameter);
			if (parameter == typeof(AnimationEvent)) return e;
			if (typeof(Object).IsAssignableFrom(parameter)) return e.objectReferenceParameter;
			return parameter.IsValueType ? Activator.CreateInstance(parameter) : null;
		}
	}
}

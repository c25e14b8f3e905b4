// Engine stand-in: calling scripts by name through reflection — the lifecycle methods (cached per type in
// ScriptInfo) and SendMessage / BroadcastMessage / Invoke (cached per type and name).
// Methods are found at any access level, inherited ones too; exceptions are logged and the caller goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal sealed class ScriptInfo {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<Type, ScriptInfo> cache = new Dictionary<Type, ScriptInfo>();

		internal MethodInfo awake, start, update, fixedUpdate, lateUpdate, onGUI, onEnable, onDisable, onDestroy, onValidate;

		internal static ScriptInfo Get(Type type) {
			ScriptInfo info;
			if (cache.TryGetValue(type, out info)) return info;
			info = new ScriptInfo();
			info.awake = Find(type, "Awake");
			info.start = Find(type, "Start");
			info.update = Find(type, "Update");
			info.fixedUpdate = Find(type, "FixedUpdate");
			info.lateUpdate = Find(type, "LateUpdate");
			info.onGUI = Find(type, "OnGUI");
			info.onEnable = Find(type, "OnEnable");
			info.onDisable = Find(type, "OnDisable");
			info.onDestroy = Find(type, "OnDestroy");
			info.onValidate = Find(type, "OnValidate");
			cache[type] = info;
			return info;
		}

		internal static bool IsEngineBase(Type t) {
			return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
				|| t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object);
		}

		// The most derived parameterless instance method of that name, any access level.
		static MethodInfo Find(Type type, string name) {
			for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsAbstract && !m.IsGenericMethodDefinition && m.GetParameters().Length == 0) return m;
			return null;
		}

		// Calls a lifecycle method; an exception is logged. Returns what the method returned.
		internal static object Call(MethodInfo method, object target) {
			if (method == null) return null;
			try {
				return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		// A fast delegate for the per-frame calls.
		internal static Action MakeAction(MethodInfo method, object target) {
			if (method.ReturnType == typeof(void)) return (Action)Delegate.CreateDelegate(typeof(Action), target, method);
			return () => method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	internal static class Messages {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> cache = new Dictionary<(Type, string), MethodInfo[]>();

		// Candidate methods named `name` with no or one parameter, most derived first (overridden ones left out).
		static MethodInfo[] Candidates(Type type, string name) {
			MethodInfo[] found;
			if (cache.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			List<string> signatures = new List<string>();
			for (Type t = type; t != null && !ScriptInfo.IsEngineBase(t); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(Declared)) {
					if (m.Name != name || m.IsAbstract || m.IsGenericMethodDefinition) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					string sig = ps.Length == 0 ? "" : ps[0].ParameterType.FullName;
					if (signatures.Contains(sig)) continue;
					signatures.Add(sig);
					list.Add(m);
				}
			found = list.ToArray();
			cache[(type, name)] = found;
			return found;
		}

		static bool Accepts(Type parameterType, object arg) {
			if (arg == null) return !parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null;
			return parameterType.IsInstanceOfType(arg);
		}

		// Picks the method Unity would call: with an argument, the one-parameter method that takes it,
		// else a parameterless one; without an argument, the parameterless one, else a one-parameter one
		// (given its default value).
		static MethodInfo Pick(Type type, string name, object arg, bool hasArg, out object[] args) {
			args = null;
			MethodInfo[] candidates = Candidates(type, name);
			if (candidates.Length == 0) return null;
			if (hasArg)
				foreach (MethodInfo m in candidates) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && Accepts(ps[0].ParameterType, arg)) { args = new object[] { arg }; return m; }
				}
			foreach (MethodInfo m in candidates)
				if (m.GetParameters().Length == 0) return m;
			MethodInfo one = candidates[0];
			Type p = one.GetParameters()[0].ParameterType;
			if (hasArg) {
				Debug.LogError("Failed to call function " + name + " of class " + type.Name + ": the argument " + arg.GetType().Name + " does not fit " + p.Name);
				return null;
			}
			args = new object[] { p.IsValueType ? Activator.CreateInstance(p) : null };
			return one;
		}

		// Calls `name` on one behaviour; a handler returning IEnumerator runs as a coroutine there.
		// Returns whether the behaviour had such a method.
		internal static bool CallOn(MonoBehaviour mb, string name, object arg, bool hasArg) {
			object[] args;
			MethodInfo m = Pick(mb.GetType(), name, arg, hasArg, out args);
			if (m == null) return Candidates(mb.GetType(), name).Length > 0;
			object result;
			try {
				result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return true;
			}
			IEnumerator routine = result as IEnumerator;
			if (routine != null && !mb.destroyed) Coroutines.Start(mb, routine, null);
			return true;
		}

		static bool SendToObject(GameObject go, string name, object arg, bool hasArg) {
			if (go.destroyed || !go.activeInHierarchyFlag) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				if (CallOn(mb, name, arg, hasArg)) received = true;
			}
			return received;
		}

		static void NoReceiver(string name, SendMessageOptions options) {
			if (options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options) {
			if (string.IsNullOrEmpty(name)) { Debug.LogError("SendMessage: the method name is empty"); return; }
			if (!SendToObject(go, name, arg, hasArg)) NoReceiver(name, options);
		}

		internal static void Broadcast(GameObject go, string name, object arg, bool hasArg, SendMessageOptions options) {
			if (string.IsNullOrEmpty(name)) { Debug.LogError("BroadcastMessage: the method name is empty"); return; }
			List<Component> all = new List<Component>();
			go.CollectInChildren(typeof(MonoBehaviour), false, all);
			bool received = false;
			foreach (Component c in all) {
				if (c.destroyed || !c.owner.activeInHierarchyFlag) continue;
				if (CallOn((MonoBehaviour)c, name, arg, hasArg)) received = true;
			}
			if (!received) NoReceiver(name, options);
		}

		// StartCoroutine(string[, value]): calls the method and returns its IEnumerator.
		internal static IEnumerator CallForCoroutine(MonoBehaviour mb, string name, object arg, bool hasArg) {
			object[] args;
			MethodInfo m = Pick(mb.GetType(), name, arg, hasArg, out args);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			try {
				return (IEnumerator)m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
			} catch (Exception e) {
				Debug.LogException(e);
				return null;
			}
		}

		// Invoke(name, delay): a parameterless method of that name.
		internal static bool CallByName(MonoBehaviour mb, string name) {
			foreach (MethodInfo m in Candidates(mb.GetType(), name))
				if (m.GetParameters().Length == 0) {
					object result = ScriptInfo.Call(m, mb);
					IEnumerator routine = result as IEnumerator;
					if (routine != null && !mb.destroyed) Coroutines.Start(mb, routine, null);
					return true;
				}
			return false;
		}
	}
}

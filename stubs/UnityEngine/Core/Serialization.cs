// Engine stand-in: the editor's serializer as far as the scripts see it. Serializer knows which fields a type
// serializes and gives null ones of game scripts their empty values ("" / empty array / empty List / new
// [Serializable] object) at creation. Cloner is Instantiate: it copies a whole hierarchy (or one object),
// remapping references that point inside the copied hierarchy, and lets the copy live afterwards.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	internal static class Serializer {
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 7;
		internal static readonly Assembly EngineAssembly = typeof(Object).Assembly;

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> defaultCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> serializableCache = new Dictionary<Type, bool>();

		static bool IsEngine(Type t) { return t.Assembly == EngineAssembly; }

		// The fields a copy carries over. Fields declared by engine types: every instance field that is not
		// [NonSerialized]. Fields declared by game types: Unity's rules (public or [SerializeField], not
		// [NonSerialized], not static/const/readonly, of a type Unity serializes). The engine's own base classes
		// (Object, Component, Behaviour, MonoBehaviour, ScriptableObject, Transform) are handled apart.
		internal static FieldInfo[] SerializedFields(Type type) {
			FieldInfo[] fields;
			if (fieldCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsStopType(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Declared)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral) continue;
					if (IsEngine(t)) list.Add(f);
					else if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && IsSerializableType(f.FieldType)) list.Add(f);
				}
			fields = list.ToArray();
			fieldCache[type] = fields;
			return fields;
		}

		static bool IsStopType(Type t) {
			return t == typeof(object) || t == typeof(ValueType) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
				|| t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool IsPlainScalar(Type t) { return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal); }

		// Engine classes that the serializer treats as values (new instance for a null field, copied deep).
		static bool IsEngineValueClass(Type t) {
			if (t.IsDefined(typeof(SerializableAttribute), false)) return true;
			for (Type b = t; b != null; b = b.BaseType)
				if (b.Name == "AnimationCurve" || b.Name == "GUIStyle" || b.Name == "UnityEventBase") return true;
			return false;
		}

		// Would Unity serialize a field of this type?
		internal static bool IsSerializableType(Type t) {
			bool ok;
			if (serializableCache.TryGetValue(t, out ok)) return ok;
			if (t.IsArray) ok = t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			else if (IsList(t)) ok = IsSerializableElement(t.GetGenericArguments()[0]);
			else ok = IsSerializableElement(t);
			serializableCache[t] = ok;
			return ok;
		}

		static bool IsSerializableElement(Type t) {
			if (IsPlainScalar(t)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray || IsList(t) || t.IsInterface || t.IsPointer || t == typeof(object)) return false;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (IsEngine(t)) return t.IsValueType || (!t.IsAbstract && IsEngineValueClass(t));
			if (t.IsAbstract || t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"))) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		// ---- defaults ----

		static FieldInfo[] DefaultFields(Type type) {
			FieldInfo[] fields;
			if (defaultCache.TryGetValue(type, out fields)) return fields;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && !IsStopType(t); t = t.BaseType) {
				if (IsEngine(t)) continue;
				foreach (FieldInfo f in t.GetFields(Declared)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsLiteral || f.IsInitOnly) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (!IsSerializableType(f.FieldType)) continue;
					Type ft = f.FieldType;
					if (typeof(Object).IsAssignableFrom(ft)) continue;
					if (ft.IsPrimitive || ft.IsEnum) continue;
					if (ft.IsValueType && !NeedsDeepCopy(ft)) continue;
					list.Add(f);
				}
			}
			fields = list.ToArray();
			defaultCache[type] = fields;
			return fields;
		}

		// Called from Object's constructor: field initializers have run, the constructor body has not.
		internal static void ApplyDefaults(Object obj) {
			if (!(obj is MonoBehaviour) && !(obj is ScriptableObject)) return;
			ApplyDefaults(obj, 0);
		}

		static void ApplyDefaults(object target, int depth) {
			foreach (FieldInfo f in DefaultFields(target.GetType())) {
				Type ft = f.FieldType;
				object value = f.GetValue(target);
				if (ft.IsValueType) {
					if (depth + 1 >= MaxDepth) continue;
					ApplyDefaults(value, depth + 1);
					f.SetValue(target, value);
					continue;
				}
				if (value != null) continue;
				object empty = EmptyValue(ft, depth);
				if (empty != null) f.SetValue(target, empty);
			}
		}

		static object EmptyValue(Type ft, int depth) {
			if (ft == typeof(string)) return "";
			if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
			if (IsList(ft)) return Activator.CreateInstance(ft);
			if (depth + 1 >= MaxDepth) return null;
			object instance = NewInstance(ft);
			if (instance != null && !IsEngine(ft)) ApplyDefaults(instance, depth + 1);
			return instance;
		}

		internal static object NewInstance(Type t) {
			try {
				return Activator.CreateInstance(t, true);
			} catch (MissingMethodException) {
				return RuntimeHelpers.GetUninitializedObject(t);
			}
		}

		// ---- copying values ----

		static readonly Dictionary<Type, bool> deepCache = new Dictionary<Type, bool>();

		// A struct that holds references (other than strings) must be copied field by field.
		internal static bool NeedsDeepCopy(Type t) {
			bool deep;
			if (deepCache.TryGetValue(t, out deep)) return deep;
			deepCache[t] = false;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				Type ft = f.FieldType;
				if (ft.IsPrimitive || ft.IsEnum || ft == typeof(string) || ft.IsPointer) continue;
				if (ft.IsValueType) { if (ft != t && NeedsDeepCopy(ft)) { deep = true; break; } continue; }
				deep = true;
				break;
			}
			deepCache[t] = deep;
			return deep;
		}

		// Copies a field value for a clone: objects inside the copied hierarchy map to their copies,
		// other UnityEngine.Objects stay; serializable plain objects, arrays and lists are copied deep.
		internal static object CopyValue(object value, Dictionary<object, object> map, int depth) {
			if (value == null) return null;
			Object uo = value as Object;
			if (uo != null) {
				object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (value is Delegate) return CopyDelegate((Delegate)value, map);
			if (IsPlainScalar(t) || value is Type || value is MemberInfo) return value;
			if (t.IsValueType) {
				if (!NeedsDeepCopy(t)) return value;
				object box = RuntimeHelpers.GetObjectValue(value);
				CopyFields(value, box, map, depth + 1);
				return box;
			}
			if (depth > 32) return value;
			object done;
			if (map.TryGetValue(value, out done)) return done;
			if (t.IsArray) {
				Array source = (Array)value;
				if (source.Rank != 1) { Array flat = (Array)source.Clone(); map[value] = flat; return flat; }
				Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
				map[value] = copy;
				for (int i = 0; i < source.Length; i++) copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (IsList(t)) {
				IList source = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t, source.Count);
				map[value] = copy;
				foreach (object item in source) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (value is IDictionary) {
				IDictionary source = (IDictionary)value;
				IDictionary copy = (IDictionary)NewInstance(t);
				map[value] = copy;
				foreach (DictionaryEntry e in source) copy[CopyValue(e.Key, map, depth + 1)] = CopyValue(e.Value, map, depth + 1);
				return copy;
			}
			bool copyDeep = IsEngine(t) ? !t.IsAbstract : IsSerializableElement(t);
			if (!copyDeep) return value;
			object instance = NewInstance(t);
			map[value] = instance;
			CopyFields(value, instance, map, depth + 1);
			return instance;
		}

		// A listener bound to an object inside the copied hierarchy is bound to its copy (as the editor's
		// persistent calls are); other delegates stay as they are.
		static object CopyDelegate(Delegate d, Dictionary<object, object> map) {
			Delegate[] list = d.GetInvocationList();
			Delegate result = null;
			bool changed = false;
			foreach (Delegate one in list) {
				object mapped;
				Delegate next = one;
				if (one.Target is Object && map.TryGetValue(one.Target, out mapped) && !one.Method.IsStatic) {
					next = Delegate.CreateDelegate(one.GetType(), mapped, one.Method, false) ?? one;
					changed |= !ReferenceEquals(next, one);
				}
				result = Delegate.Combine(result, next);
			}
			return changed ? result : d;
		}

		internal static void CopyFields(object source, object target, Dictionary<object, object> map, int depth) {
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), map, depth));
		}
	}

	internal static class Cloner {
		// Instantiate: see Object.Instantiate. `parent` with `worldSpace` false keeps the original's local
		// values under the new parent; `hasPose` places the copy at a world position and rotation.
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, bool hasPose, Vector3 position, Quaternion rotation) {
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject;
			if (sourceRoot == null && original is Component) sourceRoot = ((Component)original).owner;
			if (sourceRoot == null) return CloneObject(original);

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root;
			Runtime.cloning++;
			try {
				root = CloneHierarchy(sourceRoot, null, map, pairs);
				root.objectName = sourceRoot.objectName + " (Clone)";
				foreach (KeyValuePair<Component, Component> pair in pairs) CopyComponent(pair.Key, pair.Value, map);

				Transform source = sourceRoot.transformComponent;
				Transform t = root.transformComponent;
				if (hasPose) {
					if (parent != null) t.SetParent(parent, false);
					t.position = position;
					t.rotation = rotation;
				} else if (parent != null) {
					if (worldSpace) {
						t.localPositionValue = source.position;
						t.localRotationValue = source.rotation;
						t.SetParent(parent, true);
					} else t.SetParent(parent, false);
				} else {
					t.localPositionValue = source.position;
					t.localRotationValue = source.rotation;
				}
			} finally {
				Runtime.cloning--;
			}

			if (!Runtime.building && !root.isAsset) {
				List<Component> created = new List<Component>();
				foreach (KeyValuePair<Component, Component> pair in pairs) created.Add(pair.Value);
				Runtime.Release(created, false);
			}
			object counterpart;
			return map.TryGetValue(original, out counterpart) ? (Object)counterpart : root;
		}

		// Makes the copy's objects and components (constructed, serializer defaults applied), children in order.
		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs) {
			Type transformType = source.transformComponent.GetType();
			GameObject copy = transformType == typeof(Transform) ? new GameObject(source.objectName) : new GameObject(source.objectName, transformType);
			copy.tagValue = source.tagValue;
			copy.layerValue = source.layerValue;
			copy.hideFlags = source.hideFlags;
			copy.isStatic = source.isStatic;
			copy.activeSelfFlag = source.activeSelfFlag;
			if (parent != null) copy.transformComponent.AttachRaw(parent);
			copy.activeInHierarchyFlag = copy.activeSelfFlag && (parent == null || parent.gameObject.activeInHierarchyFlag);
			map[source] = copy;
			map[source.transformComponent] = copy.transformComponent;
			pairs.Add(new KeyValuePair<Component, Component>(source.transformComponent, copy.transformComponent));
			foreach (Component c in source.components) {
				if (c is Transform || c.destroyed) continue;
				Component cc = Runtime.AddComponentRaw(copy, c.GetType());
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in source.transformComponent.children)
				if (!child.destroyed) CloneHierarchy(child.owner, copy.transformComponent, map, pairs);
			return copy;
		}

		static void CopyComponent(Component source, Component target, Dictionary<object, object> map) {
			Transform st = source as Transform;
			if (st != null) {
				Transform tt = (Transform)target;
				tt.localPositionValue = st.localPositionValue;
				tt.localRotationValue = st.localRotationValue;
				tt.localScaleValue = st.localScaleValue;
				if (st is RectTransform && tt is RectTransform) ((RectTransform)tt).CopyRectFrom((RectTransform)st);
				return;
			}
			if (source is Behaviour) ((Behaviour)target).enabledFlag = ((Behaviour)source).enabledFlag;
			target.hideFlags = source.hideFlags;
			Serializer.CopyFields(source, target, map, 0);
		}

		// Instantiate of an object that is not part of a GameObject (ScriptableObject, Material, ...).
		static Object CloneObject(Object original) {
			Object copy = (Object)Serializer.NewInstance(original.GetType());
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			map[original] = copy;
			Serializer.CopyFields(original, copy, map, 0);
			copy.objectName = original.objectName + " (Clone)";
			copy.hideFlags = original.hideFlags;
			if (copy is ScriptableObject) ScriptableObject.Born((ScriptableObject)copy);
			return copy;
		}
	}
}

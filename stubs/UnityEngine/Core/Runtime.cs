// Engine stand-in: the runtime core — registries of objects and components, the lifecycle state machine
// (Awake, OnEnable/OnDisable, Start, the EngineEnable/EngineDisable hooks), deferred destruction, the
// per-callback lists and the frame loop (input, fixed steps with physics, Start, Update, coroutines, Invoke,
// animation, particles, LateUpdate, OnGUI, end of frame, destroys, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
	// An ordered list with O(1) add/remove: removal leaves a hole, holes are compacted when nobody iterates.
	internal sealed class SlotList<T> where T : class {
		internal T[] items = new T[16];
		internal int count;
		internal int iterating;
		int holes;
		readonly Dictionary<T, int> index = new Dictionary<T, int>(ReferenceEqualityComparer.Instance);

		internal int LiveCount { get { return index.Count; } }

		internal void Add(T item) {
			if (index.ContainsKey(item)) return;
			if (count == items.Length) Array.Resize(ref items, count * 2);
			items[count] = item;
			index[item] = count;
			count++;
		}

		internal void Remove(T item) {
			int i;
			if (!index.TryGetValue(item, out i)) return;
			index.Remove(item);
			items[i] = null;
			holes++;
		}

		internal void Compact() {
			if (iterating > 0 || holes == 0 || (holes < 64 && holes * 4 < count)) return;
			int j = 0;
			for (int i = 0; i < count; i++) {
				T item = items[i];
				if (item == null) continue;
				items[j] = item;
				index[item] = j;
				j++;
			}
			Array.Clear(items, j, count - j);
			count = j;
			holes = 0;
		}

		internal T[] ToArray() {
			T[] result = new T[index.Count];
			int j = 0;
			for (int i = 0; i < count; i++)
				if (items[i] != null) result[j++] = items[i];
			return result;
		}

		internal void Clear() {
			Array.Clear(items, 0, count);
			count = 0;
			holes = 0;
			index.Clear();
		}
	}

	internal static class Runtime {
		// Lists of engine objects are searched by reference (Object.Equals treats destroyed objects as null).
		internal static int IndexOfRef<T>(List<T> list, T item) where T : class {
			for (int i = 0; i < list.Count; i++)
				if (ReferenceEquals(list[i], item)) return i;
			return -1;
		}

		internal static bool RemoveRef<T>(List<T> list, T item) where T : class {
			int i = IndexOfRef(list, item);
			if (i < 0) return false;
			list.RemoveAt(i);
			return true;
		}

		// Registries: live scene objects (not assets), assets, scene components by exact type.
		static readonly SlotList<GameObject> gameObjects = new SlotList<GameObject>();
		static readonly SlotList<GameObject> assets = new SlotList<GameObject>();
		static readonly Dictionary<Type, SlotList<Component>> componentsByType = new Dictionary<Type, SlotList<Component>>();

		// Per-callback lists of live behaviours whose type defines the callback.
		static readonly SlotList<MonoBehaviour> fixedUpdates = new SlotList<MonoBehaviour>();
		static readonly SlotList<MonoBehaviour> updates = new SlotList<MonoBehaviour>();
		static readonly SlotList<MonoBehaviour> lateUpdates = new SlotList<MonoBehaviour>();
		static readonly SlotList<MonoBehaviour> guis = new SlotList<MonoBehaviour>();
		static readonly SlotList<MonoBehaviour> startPending = new SlotList<MonoBehaviour>();

		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();

		static int creationCounter;
		static bool inFrame;

		// Scopes: a scene builder running, Engine.Assets(), Instantiate copying.
		internal static bool building;
		static List<Component> buildList;
		internal static int assetDepth;
		static List<Object> assetCreated;
		internal static int cloning;

		internal static bool quitRequested;

		// ---- registration ----

		internal static void RegisterGameObject(GameObject go) {
			go.isAsset = assetDepth > 0;
			go.hold = !go.isAsset && (building || cloning > 0);
			if (go.isAsset) assets.Add(go);
			else gameObjects.Add(go);
		}

		static SlotList<Component> TypeList(Type t) {
			SlotList<Component> list;
			if (!componentsByType.TryGetValue(t, out list)) {
				list = new SlotList<Component>();
				componentsByType[t] = list;
			}
			return list;
		}

		// Creates a component on the object without lifecycle calls (AddComponent and the cloner use it).
		internal static Component AddComponentRaw(GameObject go, Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.owner = go;
			c.creationOrder = ++creationCounter;
			go.components.Add(c);
			if (go.isAsset) {
				if (assetCreated != null) assetCreated.Add(c);
			} else {
				TypeList(type).Add(c);
				if (go.hold && buildList != null) buildList.Add(c);
			}
			return c;
		}

		internal static void NoteScriptableObject(ScriptableObject so) {
			if (assetCreated != null) assetCreated.Add(so);
		}

		// AddComponent<RectTransform>() on an object with a plain Transform replaces it, keeping the hierarchy.
		internal static Component ReplaceTransform(GameObject go, Type type) {
			Transform old = go.transformComponent;
			Transform t = (Transform)AddComponentRaw(go, type);
			RemoveRef(go.components, (Component)t);
			go.components[IndexOfRef(go.components, (Component)old)] = t;
			t.localPositionValue = old.localPositionValue;
			t.localRotationValue = old.localRotationValue;
			t.localScaleValue = old.localScaleValue;
			t.parentTransform = old.parentTransform;
			if (old.parentTransform != null) {
				List<Transform> siblings = old.parentTransform.children;
				siblings[IndexOfRef(siblings, old)] = t;
			}
			foreach (Transform child in old.children) {
				child.parentTransform = t;
				t.children.Add(child);
			}
			old.children.Clear();
			old.parentTransform = null;
			go.transformComponent = t;
			if (!go.isAsset) TypeList(old.GetType()).Remove(old);
			old.destroyed = true;
			Refresh(t);
			return t;
		}

		// ---- lifecycle ----

		// Brings a component's state in line with its object: Awake on first activation, then
		// EngineEnable + OnEnable when it becomes live, EngineDisable + OnDisable when it stops.
		internal static void Refresh(Component c) {
			if (c.destroyed) return;
			GameObject go = c.owner;
			if (go == null || go.isAsset || go.hold) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !mb.awoken && go.activeInHierarchyFlag && !c.destroying) {
				mb.awoken = true;
				ScriptInfo.Call(mb.Info.awake, mb);
				if (c.destroyed) return;
			}
			Behaviour b = c as Behaviour;
			bool should = !c.destroying && !go.destroyed && go.activeInHierarchyFlag && (b == null || b.enabledFlag);
			if (should == c.live) return;
			c.live = should;
			if (should) {
				if (mb != null) Enlist(mb);
				try { c.EngineEnable(); } catch (Exception e) { Debug.LogException(e); }
				if (mb != null) ScriptInfo.Call(mb.Info.onEnable, mb);
			} else {
				if (mb != null) Delist(mb);
				try { c.EngineDisable(); } catch (Exception e) { Debug.LogException(e); }
				if (mb != null) ScriptInfo.Call(mb.Info.onDisable, mb);
			}
		}

		static void Enlist(MonoBehaviour mb) {
			ScriptInfo info = mb.Info;
			if (info.fixedUpdate != null) {
				if (mb.callFixedUpdate == null) mb.callFixedUpdate = ScriptInfo.MakeAction(info.fixedUpdate, mb);
				fixedUpdates.Add(mb);
			}
			if (info.update != null) {
				if (mb.callUpdate == null) mb.callUpdate = ScriptInfo.MakeAction(info.update, mb);
				updates.Add(mb);
			}
			if (info.lateUpdate != null) {
				if (mb.callLateUpdate == null) mb.callLateUpdate = ScriptInfo.MakeAction(info.lateUpdate, mb);
				lateUpdates.Add(mb);
			}
			if (info.onGUI != null) {
				if (mb.callOnGUI == null) mb.callOnGUI = ScriptInfo.MakeAction(info.onGUI, mb);
				guis.Add(mb);
			}
			if (!mb.started) startPending.Add(mb);
		}

		static void Delist(MonoBehaviour mb) {
			fixedUpdates.Remove(mb);
			updates.Remove(mb);
			lateUpdates.Remove(mb);
			guis.Remove(mb);
			startPending.Remove(mb);
		}

		// Lets held objects live: OnValidate first when asked (scene builders), then Awake/OnEnable in
		// creation order.
		internal static void Release(List<Component> created, bool validate) {
			foreach (Component c in created)
				if (!c.owner.destroyed) c.owner.hold = false;
			if (validate)
				foreach (Component c in created) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.destroyed) ScriptInfo.Call(mb.Info.onValidate, mb);
				}
			foreach (Component c in created) Refresh(c);
		}

		internal static void BeginBuild() {
			building = true;
			buildList = new List<Component>();
		}

		internal static void EndBuild() {
			List<Component> created = buildList;
			buildList = null;
			building = false;
			Release(created, true);
		}

		internal static void BeginAssets() {
			if (assetDepth++ == 0) assetCreated = new List<Object>();
		}

		// End of Engine.Assets(): OnValidate on what was made, as the editor does on save.
		internal static void EndAssets() {
			if (assetDepth == 0 || --assetDepth > 0) return;
			List<Object> created = assetCreated;
			assetCreated = null;
			foreach (Object o in created) {
				if (o.destroyed) continue;
				if (o is MonoBehaviour) ScriptInfo.Call(((MonoBehaviour)o).Info.onValidate, o);
				else if (o is ScriptableObject) ScriptInfo.Call(ScriptInfo.Get(o.GetType()).onValidate, o);
			}
		}

		// ---- destruction ----

		internal static void QueueDestroy(Object obj, float delay) {
			if (delay > 0f) {
				timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeD + delay));
				return;
			}
			if (obj.destroyQueued) return;
			obj.destroyQueued = true;
			destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj, bool allowAssets) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			GameObject host = go != null ? go : (c != null ? c.owner : null);
			if (host != null && host.isAsset && !allowAssets) {
				Debug.LogError("Destroying assets is not permitted to avoid data loss (" + obj.name + ")");
				return;
			}
			if (go != null) DestroyGameObject(go);
			else if (c != null) {
				if (c is Transform) {
					Debug.LogError("Destroying the transform component is not permitted. Instead destroy the game object.");
					return;
				}
				DestroyComponent(c);
			} else if (obj is ScriptableObject) {
				ScriptInfo info = ScriptInfo.Get(obj.GetType());
				ScriptInfo.Call(info.onDisable, obj);
				ScriptInfo.Call(info.onDestroy, obj);
				obj.destroyed = true;
			} else obj.destroyed = true;
		}

		static void CollectHierarchy(GameObject go, List<GameObject> into) {
			into.Add(go);
			foreach (Transform child in go.transformComponent.children)
				if (!child.destroyed) CollectHierarchy(child.gameObject, into);
		}

		// OnDisable for the whole hierarchy, then OnDestroy (for behaviours that were awake), then gone.
		static void DestroyGameObject(GameObject go) {
			List<GameObject> all = new List<GameObject>();
			CollectHierarchy(go, all);
			foreach (GameObject g in all)
				foreach (Component c in g.components) c.destroying = true;
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) { mb.StopAllCoroutines(); Invokes.Cancel(mb, null); }
					Refresh(c);
				}
			foreach (GameObject g in all)
				foreach (Component c in g.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.awoken && !mb.destroyed) ScriptInfo.Call(mb.Info.onDestroy, mb);
				}
			all.Clear();
			CollectHierarchy(go, all);
			foreach (GameObject g in all) {
				foreach (Component c in g.components.ToArray()) {
					c.destroying = true;
					Refresh(c);
					Forget(c);
				}
				g.destroyed = true;
				gameObjects.Remove(g);
				assets.Remove(g);
			}
			Transform parent = go.transformComponent.parentTransform;
			if (parent != null && !parent.destroyed) RemoveRef(parent.children, go.transformComponent);
		}

		static void DestroyComponent(Component c) {
			c.destroying = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { mb.StopAllCoroutines(); Invokes.Cancel(mb, null); }
			Refresh(c);
			if (mb != null && mb.awoken && !mb.destroyed) ScriptInfo.Call(mb.Info.onDestroy, mb);
			Forget(c);
			RemoveRef(c.owner.components, c);
		}

		static void Forget(Component c) {
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				Coroutines.StopAll(mb);
				Delist(mb);
			}
			SlotList<Component> list;
			if (componentsByType.TryGetValue(c.GetType(), out list)) list.Remove(c);
		}

		// End of frame: timed destroys that are due join the queue; then everything queued goes.
		static void ProcessDestroys() {
			if (timedDestroys.Count > 0) {
				for (int i = timedDestroys.Count - 1; i >= 0; i--)
					if (timedDestroys[i].Value <= Time.timeD + 1e-9) {
						Object o = timedDestroys[i].Key;
						timedDestroys.RemoveAt(i);
						if (!o.destroyed) QueueDestroy(o, 0f);
					}
			}
			for (int i = 0; i < destroyQueue.Count; i++) {
				Object o = destroyQueue[i];
				o.destroyQueued = false;
				if (!o.destroyed) DestroyNow(o, false);
			}
			destroyQueue.Clear();
		}

		// Single scene load: every scene object goes except DontDestroyOnLoad roots (assets are apart).
		internal static void UnloadSceneObjects() {
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transformComponent.parentTransform == null && !go.dontDestroyOnLoad) DestroyGameObject(go);
		}

		// ---- searches ----

		internal static IEnumerable<GameObject> LiveGameObjects() {
			int n = gameObjects.count;
			for (int i = 0; i < n && i < gameObjects.count; i++) {
				GameObject go = gameObjects.items[i];
				if (go != null && !go.destroyed) yield return go;
			}
		}

		// Live scene objects of a type (active in hierarchy), in creation order; an array of that type.
		internal static Object[] FindObjects(Type type, bool firstOnly) {
			List<Object> found = new List<Object>();
			if (type == typeof(GameObject)) {
				foreach (GameObject go in LiveGameObjects())
					if (go.activeInHierarchyFlag) { found.Add(go); if (firstOnly) break; }
			} else {
				List<Component> comps = new List<Component>();
				foreach (KeyValuePair<Type, SlotList<Component>> entry in componentsByType) {
					if (!type.IsAssignableFrom(entry.Key)) continue;
					SlotList<Component> list = entry.Value;
					for (int i = 0; i < list.count; i++) {
						Component c = list.items[i];
						if (c == null || c.destroyed || !c.owner.activeInHierarchyFlag) continue;
						comps.Add(c);
						if (firstOnly) break;
					}
				}
				comps.Sort((a, b) => a.creationOrder.CompareTo(b.creationOrder));
				if (firstOnly && comps.Count > 1) comps.RemoveRange(1, comps.Count - 1);
				found.AddRange(comps);
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] result = (Object[])Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}

		// ---- the frame ----

		static void RunStarts() {
			for (int guard = 0; guard < 16 && startPending.LiveCount > 0; guard++) {
				MonoBehaviour[] batch = startPending.ToArray();
				startPending.Clear();
				foreach (MonoBehaviour mb in batch) {
					if (mb.destroyed || !mb.live || mb.started) continue;
					mb.started = true;
					IEnumerator routine = ScriptInfo.Call(mb.Info.start, mb) as IEnumerator;
					if (routine != null && !mb.destroyed && mb.owner.activeInHierarchyFlag) Coroutines.Start(mb, routine, null);
				}
			}
		}

		enum Callback { FixedUpdate, Update, LateUpdate, OnGUI }

		static void RunList(SlotList<MonoBehaviour> list, Callback which) {
			list.iterating++;
			try {
				int n = list.count;
				for (int i = 0; i < n; i++) {
					MonoBehaviour mb = list.items[i];
					if (mb == null || !mb.live || !mb.started) continue;
					Action call;
					switch (which) {
						case Callback.FixedUpdate: call = mb.callFixedUpdate; break;
						case Callback.Update: call = mb.callUpdate; break;
						case Callback.LateUpdate: call = mb.callLateUpdate; break;
						default: call = mb.callOnGUI; GUI.InternalBeginGUI(); break;
					}
					try { call(); } catch (Exception e) { Debug.LogException(e); }
				}
			} finally {
				list.iterating--;
			}
		}

		static void Guard(Action<float> step, float dt) {
			try { step(dt); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static void Frame() {
			if (inFrame) { Debug.LogError("Engine.Step called from inside a frame"); return; }
			inFrame = true;
			try {
				Time.AdvanceFrame();
				Input.BeginFrame();
				RunStarts();

				while (Time.fixedTimeD + Time.fixedDeltaTime <= Time.timeD + 1e-9) {
					Time.fixedTimeD += Time.fixedDeltaTime;
					Time.inFixedStep = true;
					try {
						Input.BeginFixedStep();
						RunList(fixedUpdates, Callback.FixedUpdate);
						Guard(Physics.InternalStep, Time.fixedDeltaTime);
						Coroutines.ResumeFixed();
					} finally {
						Time.inFixedStep = false;
					}
				}

				RunStarts();
				RunList(updates, Callback.Update);
				Coroutines.ResumeUpdate();
				Invokes.Run();
				Guard(Animation.InternalUpdateAll, Time.deltaTime);
				Guard(ParticleSystem.InternalUpdateAll, Time.deltaTime);
				RunList(lateUpdates, Callback.LateUpdate);
				// OnGUI runs once per live behaviour per frame here, whereas Unity calls OnGUI at
				// least twice per frame, once for the Layout event and once for Repaint, plus once
				// for each input event.
				RunList(guis, Callback.OnGUI);
				Input.EndFrameClicks();
				Coroutines.ResumeEndOfFrame();
				ProcessDestroys();
				SceneManager.ProcessPendingLoads();
				ProcessDestroys();
				Compact();
			} finally {
				inFrame = false;
			}
		}

		internal static void Compact() {
			gameObjects.Compact();
			assets.Compact();
			fixedUpdates.Compact();
			updates.Compact();
			lateUpdates.Compact();
			guis.Compact();
			foreach (SlotList<Component> list in componentsByType.Values) list.Compact();
			Coroutines.Compact();
		}

		// ---- reset (tests) ----

		internal static void Reset() {
			building = false;
			buildList = null;
			cloning = 0;
			foreach (GameObject go in gameObjects.ToArray())
				if (!go.destroyed && go.transformComponent.parentTransform == null) DestroyGameObject(go);
			foreach (GameObject go in assets.ToArray())
				if (!go.destroyed && go.transformComponent.parentTransform == null) DestroyGameObject(go);
			gameObjects.Clear();
			assets.Clear();
			componentsByType.Clear();
			fixedUpdates.Clear();
			updates.Clear();
			lateUpdates.Clear();
			guis.Clear();
			startPending.Clear();
			destroyQueue.Clear();
			timedDestroys.Clear();
			assetDepth = 0;
			assetCreated = null;
			quitRequested = false;
			Coroutines.Reset();
			Invokes.Reset();
		}
	}
}

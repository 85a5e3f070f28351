// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs, here driven by the host —
// scene registry, Awake/OnEnable/Start/Update/LateUpdate/OnDisable/OnDestroy by name, coroutines,
// trigger checks between colliders, end-of-frame destroys, prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Every frame advances time by this fixed step, so game time is the frame count divided by
		/// 30, unlike Unity, where frame time follows the real frame rate.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		// While true (a scene load), new components get no Awake/OnEnable until EndLoad.
		public static bool Loading;

		// Where Debug.Log and caught exceptions are printed.
		public static Action<string> Log = Console.WriteLine;
		// Where Debug.Log / print go (the console window): the host keeps them off the screen.
		public static Action<string> DebugLog = s => Log(s);

		internal static double s_Time;
		internal static int s_FrameCount;
		internal static readonly List<GameObject> s_Objects = new List<GameObject>();
		internal static readonly List<Component> s_Components = new List<Component>();
		internal static readonly List<Component> s_Loopers = new List<Component>();   // types with Start/Update/LateUpdate
		internal static readonly List<Collider> s_Colliders = new List<Collider>();
		internal static readonly List<Camera> s_Cameras = new List<Camera>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_Destroys = new List<KeyValuePair<Object, double>>();
		static bool s_NeedsCompact;

		public static void EndLoad()
		{
			Loading = false;
			foreach (var c in s_Components.ToArray()) Activate(c);
		}

		public static void MarkPrefab(GameObject go)
		{
			go.m_IsAsset = true;
			s_NeedsCompact = true;
			foreach (Transform child in go.transform) MarkPrefab(child.gameObject);
		}

		public static void RegisterPrefab(string path, GameObject prefab)
		{
			MarkPrefab(prefab);
			Resources.s_Prefabs[path] = prefab;
		}

		// Scene objects alive (not prefabs, not destroyed), in creation order.
		public static IEnumerable<GameObject> All
		{
			get
			{
				for (int i = 0; i < s_Objects.Count; i++)
				{
					var go = s_Objects[i];
					if (!go.m_Destroyed && !go.m_IsAsset) yield return go;
				}
			}
		}

		// One frame of Unity's player loop.
		public static void Frame()
		{
			s_FrameCount++;
			s_Time += FrameTime;

			int n = s_Loopers.Count;   // components added during this frame start next frame
			for (int i = 0; i < n; i++)
			{
				var c = s_Loopers[i];
				if (c.m_Started || !CanRun(c)) continue;
				c.m_Started = true;
				Messages.Send(c, Messages.Of(c.GetType()).Start);
			}
			for (int i = 0; i < n; i++)
			{
				var c = s_Loopers[i];
				if (c.m_Started && CanRun(c)) Messages.CallUpdate(c, false);
			}

			int nc = s_Coroutines.Count;
			for (int i = 0; i < nc; i++)
			{
				var co = s_Coroutines[i];
				if (co.Ready && !co.m_Owner.m_Destroyed) co.Step();
			}

			for (int i = 0; i < n; i++)
			{
				var c = s_Loopers[i];
				if (c.m_Started && CanRun(c)) Messages.CallUpdate(c, true);
			}

			// Trigger messages are checked once per frame here, after LateUpdate, unlike Unity,
			// which sends them from its physics step on the fixed timestep before Update.
			Triggers.Check();

			// Destroys that are due; OnDestroy may ask for more, which go in the same pass.
			for (int pass = 0; pass < 8; pass++)
			{
				var due = new List<Object>();
				int kept = 0;
				for (int i = 0; i < s_Destroys.Count; i++)
				{
					var d = s_Destroys[i];
					if (s_Time < d.Value - 1e-6) s_Destroys[kept++] = d; else due.Add(d.Key);
				}
				s_Destroys.RemoveRange(kept, s_Destroys.Count - kept);
				if (due.Count == 0) break;
				foreach (var obj in due) DestroyNow(obj);
			}
			s_Coroutines.RemoveAll(co => co.m_Done);
			if (s_NeedsCompact) Compact();
		}

		static bool CanRun(Component c)
		{
			var go = c.m_GameObject;
			return !c.m_Destroyed && c.m_Awoken && !go.m_IsAsset && c.EnabledForMessages && go.activeInHierarchy;
		}

		static void Compact()
		{
			s_NeedsCompact = false;
			s_Objects.RemoveAll(go => go.m_Destroyed || go.m_IsAsset);
			Predicate<Component> dead = c => c.m_Destroyed || c.m_GameObject.m_IsAsset;
			s_Components.RemoveAll(dead);
			s_Loopers.RemoveAll(dead);
			s_Colliders.RemoveAll(dead);
			s_Cameras.RemoveAll(dead);
		}

		internal static void Register(GameObject go) { s_Objects.Add(go); }

		internal static void Register(Component c)
		{
			s_Components.Add(c);
			if (Messages.Of(c.GetType()).HasLoop) s_Loopers.Add(c);
			if (c is Collider col) s_Colliders.Add(col);
			if (c is Camera cam) s_Cameras.Add(cam);
		}

		// Awake (once) and OnEnable for a component whose object is active in the scene.
		internal static void Activate(Component c)
		{
			if (Loading || c.m_Destroyed) return;
			var go = c.m_GameObject;
			if (go.m_IsAsset || go.m_Destroyed || !go.activeInHierarchy) return;
			var tm = Messages.Of(c.GetType());
			if (!c.m_Awoken)
			{
				c.m_Awoken = true;
				Messages.Send(c, tm.Awake);
				if (c.m_Destroyed || !go.activeInHierarchy) return;
			}
			if (!c.m_EnableSent && c.EnabledForMessages)
			{
				c.m_EnableSent = true;
				Messages.Send(c, tm.OnEnable);
			}
		}

		static void Deactivate(Component c)
		{
			if (c.m_EnableSent)
			{
				c.m_EnableSent = false;
				Messages.Send(c, Messages.Of(c.GetType()).OnDisable);
			}
			if (c is MonoBehaviour mb) mb.StopEverything();
		}

		// go's activeInHierarchy has just become `active`: tell its components and its children's.
		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.m_IsAsset) return;
			if (active)
			{
				if (Loading) return;
				foreach (var c in go.m_Components.ToArray()) Activate(c);
				foreach (var child in go.transform.m_Children.ToArray())
					if (child.m_GameObject.activeInHierarchy) HierarchyActiveChanged(child.m_GameObject, true);
			}
			else
			{
				foreach (var c in go.m_Components.ToArray()) Deactivate(c);
				foreach (var child in go.transform.m_Children.ToArray())
					if (child.m_GameObject.m_ActiveSelf) HierarchyActiveChanged(child.m_GameObject, false);
			}
		}

		internal static void ActivateTree(GameObject go)
		{
			if (!go.activeInHierarchy) return;
			HierarchyActiveChanged(go, true);
		}

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, double>(obj, s_Time + Math.Max(0f, t)));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if ((obj as GameObject ?? (obj as Component)?.m_GameObject)?.m_IsAsset == true)
			{
				Log("Destroying assets is not permitted to avoid data loss.");
				return;
			}
			if (obj is GameObject go)
			{
				var tree = new List<GameObject>();
				Collect(go, tree);
				foreach (var g in tree) foreach (var c in g.m_Components.ToArray()) Deactivate(c);
				foreach (var g in tree)
					foreach (var c in g.m_Components.ToArray())
						if (c.m_Awoken && !c.m_Destroyed) Messages.Send(c, Messages.Of(c.GetType()).OnDestroy);
				var p = go.transform.m_Parent;
				if (p != null) { p.m_Children.Remove(go.transform); go.transform.m_Parent = null; }
				foreach (var g in tree)
				{
					g.m_Destroyed = true;
					foreach (var c in g.m_Components) c.m_Destroyed = true;
				}
				s_NeedsCompact = true;
			}
			else if (obj is Transform)
			{
				Log("Destroying the transform component is not allowed.");
			}
			else if (obj is Component comp)
			{
				Deactivate(comp);
				if (comp.m_Awoken) Messages.Send(comp, Messages.Of(comp.GetType()).OnDestroy);
				comp.m_GameObject.m_Components.Remove(comp);
				comp.m_Destroyed = true;
				s_NeedsCompact = true;
			}
			else obj.m_Destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> into)
		{
			into.Add(go);
			foreach (var child in go.transform.m_Children) Collect(child.m_GameObject, into);
		}
	}

	// Unity's messages: methods found by name on the component's class or its bases, any visibility.
	internal sealed class TypeMessages
	{
		public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
		public MethodInfo TriggerEnter, TriggerStay;
		public bool HasLoop, HasTrigger;
	}

	internal static class Messages
	{
		static readonly Dictionary<Type, TypeMessages> s_Types = new Dictionary<Type, TypeMessages>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

		public static TypeMessages Of(Type t)
		{
			if (s_Types.TryGetValue(t, out var tm)) return tm;
			tm = new TypeMessages
			{
				Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
				Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
				OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
				TriggerEnter = Find(t, "OnTriggerEnter", 1), TriggerStay = Find(t, "OnTriggerStay", 1),
			};
			tm.HasLoop = tm.Start != null || tm.Update != null || tm.LateUpdate != null;
			tm.HasTrigger = tm.TriggerEnter != null || tm.TriggerStay != null;
			s_Types[t] = tm;
			return tm;
		}

		// The engine's own messages take a fixed number of parameters.
		static MethodInfo Find(Type t, string name, int parameters)
		{
			var m = Find(t, name);
			return m != null && m.GetParameters().Length == parameters ? m : null;
		}

		public static MethodInfo Find(Type t, string name)
		{
			if (s_Methods.TryGetValue((t, name), out var found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var k = t; k != null && k != typeof(object) && found == null; k = k.BaseType)
				foreach (var m in k.GetMethods(flags))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& (found == null || m.GetParameters().Length < found.GetParameters().Length))
						found = m;
			s_Methods[(t, name)] = found;
			return found;
		}

		public static void Send(Component c, MethodInfo m)
		{
			if (m != null) Invoke(c, m, null);
		}

		public static void Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					var pt = ps[0].ParameterType;
					args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
				}
				var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
				if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed) mb.StartCoroutine(e);
			}
			catch (Exception ex) { LogException(ex); }
		}

		// Update / LateUpdate go through a delegate bound once per component.
		public static void CallUpdate(Component c, bool late)
		{
			var d = late ? c.m_LateUpdateFn : c.m_UpdateFn;
			if (d == null)
			{
				var tm = Of(c.GetType());
				var m = late ? tm.LateUpdate : tm.Update;
				if (m == null) return;
				if (m.ReturnType != typeof(void) || m.GetParameters().Length != 0) { Invoke(c, m, null); return; }
				d = (Action)Delegate.CreateDelegate(typeof(Action), c, m);
				if (late) c.m_LateUpdateFn = d; else c.m_UpdateFn = d;
			}
			try { d(); }
			catch (Exception ex) { LogException(ex); }
		}

		// Printed as Unity's console does: "<ExceptionType>: <message>" then the stack trace.
		public static void LogException(Exception ex)
		{
			Engine.Log(ex.GetType().Name + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): GameObject and Component — components, tags, layers,
// activation (Awake/OnEnable/OnDisable as the hierarchy's active state changes), lookups and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] string m_Tag = "Untagged";
		[NonSerialized] Transform m_Transform;

		public GameObject(string name)
		{
			m_Name = name;
			Engine.Register(this);
			m_Transform = new Transform();
			Attach(m_Transform);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag and null becomes "Untagged", unlike Unity, where setting
		/// a tag that is not defined in the project logs an error.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		/// <summary>
		/// Any int is stored here, unlike Unity, which refuses a layer outside 0 to 31 with an
		/// error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			var p = m_Transform.m_Parent;
			bool parentActive = p == null || p.m_GameObject.activeInHierarchy;
			m_ActiveSelf = value;
			if (parentActive && !m_Destroyed) Engine.HierarchyActiveChanged(this, value);
		}

		// Adds without sending messages; the caller decides when (see AddComponent and the cloner).
		internal void Attach(Component c)
		{
			c.m_GameObject = this;
			m_Components.Add(c);
			Engine.Register(c);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform) || componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
				throw new ArgumentException("AddComponent: cannot add a " + componentType.Name);
			var c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in m_Components) if (c is T t) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		// Depth first, this object first; inactive objects are skipped, as in Unity.
		public T GetComponentInChildren<T>()
		{
			var list = new List<T>();
			Collect(m_Transform, false, list, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(m_Transform, false, list, false);
			return list.ToArray();
		}
		static bool Collect<T>(Transform t, bool includeInactive, List<T> into, bool firstOnly)
		{
			var go = t.m_GameObject;
			if (!includeInactive && !go.activeInHierarchy) return false;
			foreach (var c in go.m_Components)
				if (c is T x) { into.Add(x); if (firstOnly) return true; }
			for (int i = 0; i < t.m_Children.Count; i++)
				if (Collect(t.m_Children[i], includeInactive, into, firstOnly)) return true;
			return false;
		}

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (m_Destroyed || !activeInHierarchy) return;
			bool received = false;
			foreach (var c in m_Components.ToArray())
			{
				var m = Messages.Find(c.GetType(), methodName);
				if (m == null || c.m_Destroyed) continue;
				received = true;
				Messages.Invoke(c, m, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Engine.Log("SendMessage " + methodName + " has no receiver!");
		}

		// Scene lookups: active objects only, as Unity.
		public static GameObject FindGameObjectWithTag(string tag)
		{
			// A tag that is not defined gives null here, unlike Unity, which throws for an
			// undefined tag.
			foreach (var go in Engine.All) if (go.m_Tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			var list = new List<GameObject>();
			foreach (var go in Engine.All) if (go.m_Tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken, m_EnableSent, m_Started;
		[NonSerialized] internal Action m_UpdateFn, m_LateUpdateFn;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }

		// Whether OnEnable/Start/Update may be sent (Behaviour: its enabled flag).
		internal virtual bool EnabledForMessages { get { return true; } }

		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
	}
}

// Stand-in for the Unity engine (UnityEngine): Object — names, Unity's "a destroyed object equals null",
// Instantiate (clones a whole object tree, copying serialized fields and remapping references) and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		[NonSerialized] internal int m_Id = ++s_NextId;
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] internal string m_Name = "";

		public string name
		{
			get { return this is Component c ? c.gameObject.m_Name : m_Name; }
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		// Unity compares with the native object: a destroyed Object is equal to null.
		static bool Same(Object x, Object y)
		{
			bool xNull = x is null, yNull = y is null;
			if (xNull && yNull) return true;
			if (yNull) return x.m_Destroyed;
			if (xNull) return y.m_Destroyed;
			return ReferenceEquals(x, y);
		}
		public static bool operator ==(Object x, Object y) { return Same(x, y); }
		public static bool operator !=(Object x, Object y) { return !Same(x, y); }
		public static implicit operator bool(Object o) { return !Same(o, null); }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return Same(this, (Object)other);
		}
		public override int GetHashCode() { return m_Id; }

		// Assets (materials, textures...) are copied member by member; types holding collections override this.
		internal virtual Object CloneAsset()
		{
			// This is a shallow member copy, so the copy's reference fields still share their
			// targets with the original unless an override copies them, as Material does for its
			// offsets; Unity instead duplicates the asset's data.
			var copy = (Object)MemberwiseClone();
			copy.m_Id = ++s_NextId;
			copy.m_Destroyed = false;
			copy.m_Name = m_Name + "(Clone)";
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Instantiate(original);
		}
		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.m_Destroyed) return;
			Engine.ScheduleDestroy(obj, t);
		}
	}

	// Object.Instantiate: a GameObject (or a Component's GameObject) is copied with its whole tree; every
	// component is a new instance (field initializers run), then its serialized fields (public or
	// [SerializeField], not static/readonly/[NonSerialized], of a type Unity serializes) are copied: arrays and
	// List<> as new collections, [Serializable] classes/structs deep, UnityEngine.Object references into the
	// copied tree pointed at the copies, others kept. Awake/OnEnable run on the copies at once if active.
#pragma warning disable SYSLIB0050 // Unity's rules are the [Serializable]/[NonSerialized] flags
	internal static class Cloner
	{
		sealed class FieldSet { public FieldInfo[] Fields; }
		static readonly Dictionary<Type, FieldSet> s_Fields = new Dictionary<Type, FieldSet>();
		static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();

		public static Object Instantiate(Object original)
		{
			if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
			if (!(original is GameObject) && !(original is Component)) return original.CloneAsset();
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<KeyValuePair<Component, Component>>();
			var root = CopyTree(src, null, map, pairs);
			root.m_Name = src.m_Name + "(Clone)";
			var st = src.transform;
			if (st.m_Parent != null)
			{
				root.transform.m_LocalPosition = st.position;
				root.transform.m_LocalRotation = st.rotation;
			}
			foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
			Engine.ActivateTree(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.m_Name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_ActiveSelf = src.m_ActiveSelf;
			var t = go.transform;
			var st = src.transform;
			t.m_LocalPosition = st.m_LocalPosition;
			t.m_LocalRotation = st.m_LocalRotation;
			t.m_LocalScale = st.m_LocalScale;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			map[src] = go;
			map[st] = t;
			foreach (var c in src.m_Components)
			{
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (var child in st.m_Children.ToArray()) CopyTree(child.m_GameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (var f in FieldsOf(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly)) return v;
			if (v is Array a)
			{
				var et = t.GetElementType();
				if (et.IsPrimitive || et.IsEnum || et == typeof(string)) return a.Clone();
				var na = Array.CreateInstance(et, a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in list) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			// Nesting is cut off here after seven levels, leaving a default struct or null, while
			// Unity's serializer allows a depth of ten.
			if (depth >= 7) return t.IsValueType ? Activator.CreateInstance(t) : null;
			var copy = RuntimeHelpers.GetUninitializedObject(t);
			var ctor = t.IsValueType ? null : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (ctor != null) copy = ctor.Invoke(null);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		// The fields Unity serializes, from the class down to (not including) Component.
		static FieldInfo[] FieldsOf(Type type)
		{
			if (s_Fields.TryGetValue(type, out var set)) return set.Fields;
			var list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var k = type; k != null && k != typeof(Component) && k != typeof(object); k = k.BaseType)
				foreach (var f in k.GetFields(flags))
					if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& IsSerializable(f.FieldType))
						list.Add(f);
			s_Fields[type] = new FieldSet { Fields = list.ToArray() };
			return list.ToArray();
		}

		static bool IsSerializable(Type t)
		{
			if (s_Serializable.TryGetValue(t, out var ok)) return ok;
			s_Serializable[t] = false;   // guards recursion
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
			else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) ok = false;
			else if (t.IsArray) ok = t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) ok = IsSerializable(t.GetGenericArguments()[0]);
			else if (t.IsAbstract || t.IsInterface || t.IsGenericType || (t.Namespace ?? "").StartsWith("System")) ok = false;
			else ok = (t.Attributes & TypeAttributes.Serializable) != 0;
			s_Serializable[t] = ok;
			return ok;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum Space { World = 0, Self = 1 }
}

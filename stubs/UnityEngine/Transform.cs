// Stand-in for the Unity engine (UnityEngine): Transform — the object tree, local and world position
// (world = parent.position + parent.lossyScale * localPosition; rotation is kept but does not move children),
// scale, rotation, Translate, child lookups and enumeration.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each object's local position, rotation and scale plus parent and child links, and
	/// recomputes world values by walking up the parent chain on every read. Reparenting goes
	/// through SetParent, which moves the object between the child lists, can keep its world values
	/// and tells the engine when its active-in-hierarchy state flips.
	/// </summary>
	public sealed class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Vector3 m_LocalPosition;
		[NonSerialized] internal Quaternion m_LocalRotation = Quaternion.identity;
		[NonSerialized] internal Vector3 m_LocalScale = Vector3.one;
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale(m_Parent.lossyScale, m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Divide(value - m_Parent.position, m_Parent.lossyScale); }
		}
		public Vector3 lossyScale
		{
			get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }
		static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Div(a.x, b.x), Div(a.y, b.y), Div(a.z, b.z)); }

		// Setting parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }

		/// <summary>
		/// Internal in this stub, whereas Unity exposes SetParent(Transform, bool) publicly.
		/// </summary>
		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == m_Parent) return;
			for (var t = newParent; t != null; t = t.m_Parent)
				if (t == this) { Engine.Log("Cannot make " + name + " a child of itself or of its own child."); return; }
			var go = m_GameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (m_Parent != null) m_Parent.m_Children.Remove(this);
			m_Parent = newParent;
			if (newParent != null) newParent.m_Children.Add(this);
			if (newParent != null && newParent.m_GameObject.m_IsAsset && !go.m_IsAsset) Engine.MarkPrefab(go);   // part of a prefab now
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				m_LocalScale = newParent == null ? scale : Divide(scale, newParent.lossyScale);
			}
			bool nowActive = go.activeInHierarchy;
			if (wasActive != nowActive && !go.m_Destroyed) Engine.HierarchyActiveChanged(go, nowActive);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			position += relativeTo == Space.World ? translation : rotation * translation;
		}
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }

		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		// Name or "a/b" path among the children (inactive ones included, as Unity).
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.m_Children) if (c.m_GameObject.m_Name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}

		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}

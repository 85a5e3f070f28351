// Stand-in for the Unity engine (UnityEngine): colliders as world boxes (x/y), the per-frame trigger
// checks (OnTriggerEnter/Stay to both sides), Physics.CapsuleCastAll as an overlap query, LayerMask.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		internal bool IsLive
		{
			get
			{
				var go = m_GameObject;
				return m_Enabled && go.m_ActiveSelf && !m_Destroyed && !go.m_IsAsset && go.activeInHierarchy;
			}
		}

		// The world box on x/y.
		internal virtual void GetBox(out float minX, out float minY, out float maxX, out float maxY)
		{
			// A plain collider is a zero-size box at its position here, with no shape of its own,
			// unlike Unity's collider types.
			var p = transform.position;
			minX = maxX = p.x;
			minY = maxY = p.y;
		}
	}

	public sealed class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;

		public Vector3 size { get { return m_Size; } set { m_Size = value; } }

		// transform.position, extent size*|lossyScale|.
		internal override void GetBox(out float minX, out float minY, out float maxX, out float maxY)
		{
			var t = transform;
			var s = t.lossyScale;
			var p = t.position;
			// The box ignores the collider's center offset, its rotation and z, unlike Unity's
			// BoxCollider, which is an oriented box around its center in 3D.
			float cx = p.x, cy = p.y;
			float hx = Math.Abs(m_Size.x * s.x) / 2f, hy = Math.Abs(m_Size.y * s.y) / 2f;
			minX = cx - hx; maxX = cx + hx;
			minY = cy - hy; maxY = cy + hy;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public static class Physics
	{
		// Here an overlap query: every live collider whose box lies within `radius` of point1 (on x/y) and
		// whose layer is in layerMask. The calls in the game cast with maxDistance 0 from point1 == point2.
		public static RaycastHit[] CapsuleCastAll(Vector3 point1, Vector3 point2, float radius, Vector3 direction, float maxDistance, int layerMask)
		{
			var hits = new List<RaycastHit>();
			var all = Engine.s_Colliders;
			for (int i = 0; i < all.Count; i++)
			{
				var c = all[i];
				if (!c.IsLive || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				c.GetBox(out float x0, out float y0, out float x1, out float y1);
				// point2, direction and maxDistance are not read, unlike Unity, which sweeps the
				// capsule along direction for maxDistance.
				float px = Math.Clamp(point1.x, x0, x1), py = Math.Clamp(point1.y, y0, y1);
				float dx = point1.x - px, dy = point1.y - py;
				if (dx * dx + dy * dy <= radius * radius)
					hits.Add(new RaycastHit { collider = c });
			}
			return hits.ToArray();
		}
	}

	public static class LayerMask
	{
		static readonly string[] s_Layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		/// <summary>
		/// Only Unity's built-in layer names resolve; a layer named in a project's settings gives
		/// -1 here.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(s_Layers, layerName); }
	}

	// Each frame: live colliders on objects with a trigger message are tested against the live colliders
	// near them (a uniform grid on x/y); Enter on the first frame of overlap, Stay while it lasts.
	internal static class Triggers
	{
		struct Box { public Collider C; public float X0, Y0, X1, Y1; }
		sealed class Contact { public Collider A, B; public int Frame; }

		static readonly Dictionary<long, Contact> s_Contacts = new Dictionary<long, Contact>();
		static readonly List<Box> s_Live = new List<Box>();
		static readonly List<int> s_Listeners = new List<int>();
		static readonly List<int> s_Big = new List<int>();
		static readonly Dictionary<long, List<int>> s_Grid = new Dictionary<long, List<int>>();
		static readonly HashSet<long> s_ThisFrame = new HashSet<long>();
		static readonly Stack<List<int>> s_Spare = new Stack<List<int>>();
		static int[] s_Seen = new int[0];
		static int s_Stamp;

		static bool Listens(GameObject go)
		{
			foreach (var c in go.m_Components) if (Messages.Of(c.GetType()).HasTrigger) return true;
			return false;
		}

		static long Key(int a, int b) { return ((long)Math.Min(a, b) << 32) | (uint)Math.Max(a, b); }
		static long Cell(int cx, int cy) { return ((long)cx << 32) | (uint)cy; }

		public static void Check()
		{
			s_Live.Clear();
			s_Listeners.Clear();
			var all = Engine.s_Colliders;
			for (int i = 0; i < all.Count; i++)
			{
				var c = all[i];
				if (!c.IsLive) continue;
				c.GetBox(out float x0, out float y0, out float x1, out float y1);
				if (Listens(c.m_GameObject)) s_Listeners.Add(s_Live.Count);
				s_Live.Add(new Box { C = c, X0 = x0, Y0 = y0, X1 = x1, Y1 = y1 });
			}
			if (s_Listeners.Count == 0 && s_Contacts.Count == 0) return;

			// Grid cells as large as the largest listener box.
			float cell = 0f;
			foreach (int li in s_Listeners)
			{
				var b = s_Live[li];
				cell = Math.Max(cell, Math.Max(b.X1 - b.X0, b.Y1 - b.Y0));
			}
			if (!(cell > 1e-6f)) cell = 1f;
			foreach (var list in s_Grid.Values) { list.Clear(); s_Spare.Push(list); }
			s_Grid.Clear();
			s_Big.Clear();
			if (s_Listeners.Count > 0)
				for (int i = 0; i < s_Live.Count; i++)
				{
					var b = s_Live[i];
					int cx0 = Floor(b.X0 / cell), cx1 = Floor(b.X1 / cell), cy0 = Floor(b.Y0 / cell), cy1 = Floor(b.Y1 / cell);
					if ((long)(cx1 - cx0 + 1) * (cy1 - cy0 + 1) > 16) { s_Big.Add(i); continue; }
					for (int x = cx0; x <= cx1; x++)
						for (int y = cy0; y <= cy1; y++)
						{
							long k = Cell(x, y);
							if (!s_Grid.TryGetValue(k, out var list)) s_Grid[k] = list = s_Spare.Count > 0 ? s_Spare.Pop() : new List<int>();
							list.Add(i);
						}
				}

			if (s_Seen.Length < s_Live.Count) s_Seen = new int[s_Live.Count * 2];
			int frame = Engine.s_FrameCount;
			var current = new List<Contact>();
			s_ThisFrame.Clear();
			foreach (int li in s_Listeners)
			{
				var a = s_Live[li];
				s_Stamp++;
				int cx0 = Floor(a.X0 / cell), cx1 = Floor(a.X1 / cell), cy0 = Floor(a.Y0 / cell), cy1 = Floor(a.Y1 / cell);
				for (int x = cx0; x <= cx1; x++)
					for (int y = cy0; y <= cy1; y++)
						if (s_Grid.TryGetValue(Cell(x, y), out var list))
							foreach (int j in list) Pair(li, j, frame, current);
				foreach (int j in s_Big) Pair(li, j, frame, current);
			}

			foreach (var c in current)
			{
				bool stay = c.Frame >= 0;   // it was touching last frame
				c.Frame = frame;
				Send(c, stay ? 1 : 0);
			}
			// A contact that ends is dropped without any OnTriggerExit, which Unity would send.
			List<long> gone = null;
			foreach (var kv in s_Contacts)
				if (kv.Value.Frame != frame) (gone ??= new List<long>()).Add(kv.Key);
			if (gone != null)
				foreach (var k in gone) s_Contacts.Remove(k);
		}

		static int Floor(float v) { return (int)Math.Floor(Math.Clamp(v, -1e9f, 1e9f)); }

		static void Pair(int i, int j, int frame, List<Contact> current)
		{
			if (i == j || s_Seen[j] == s_Stamp) return;
			s_Seen[j] = s_Stamp;
			var a = s_Live[i];
			var b = s_Live[j];
			if (a.C.m_GameObject == b.C.m_GameObject) return;
			// Any two overlapping live colliders make a contact here, with no isTrigger flag or
			// Rigidbody needed, unlike Unity, which needs a trigger collider and a Rigidbody on
			// one side.
			if (!(a.X0 < b.X1 && b.X0 < a.X1 && a.Y0 < b.Y1 && b.Y0 < a.Y1)) return;
			long k = Key(a.C.m_Id, b.C.m_Id);
			if (!s_ThisFrame.Add(k)) return;   // already taken from the other side
			if (!s_Contacts.TryGetValue(k, out var c)) s_Contacts[k] = c = new Contact { A = a.C, B = b.C, Frame = -1 };
			current.Add(c);
		}

		// kind: 0 Enter, 1 Stay. Each side's components that have the message get the other collider.
		static void Send(Contact c, int kind)
		{
			Deliver(c.A, c.B, kind);
			Deliver(c.B, c.A, kind);
		}

		static void Deliver(Collider to, Collider other, int kind)
		{
			if (to.m_Destroyed || other.m_Destroyed) return;
			foreach (var comp in to.m_GameObject.m_Components.ToArray())
			{
				var tm = Messages.Of(comp.GetType());
				var m = kind == 0 ? tm.TriggerEnter : tm.TriggerStay;
				if (m != null && !comp.m_Destroyed) Messages.Invoke(comp, m, other);
			}
		}
	}
}

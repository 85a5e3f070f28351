// Stand-in for the Unity engine (UnityEngine): Behaviour (enabled), MonoBehaviour (coroutines),
// and the yield instructions (WaitForSeconds in game time, Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;

		internal override bool EnabledForMessages { get { return m_Enabled; } }

		public bool enabled
		{
			get { return m_Enabled; }
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (value) Engine.Activate(this);
				else if (m_EnableSent)
				{
					m_EnableSent = false;
					Messages.Send(this, Messages.Of(GetType()).OnDisable);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal List<Coroutine> m_Coroutines;

		public static void print(object message) { Debug.Log(message); }

		// Runs the first step at once, as Unity; the rest is driven by Engine.Frame.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (m_Destroyed || !gameObject.activeInHierarchy)
			{
				Engine.Log("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			(m_Coroutines ??= new List<Coroutine>()).Add(co);
			Engine.s_Coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			if (m_Coroutines == null) return;
			foreach (var co in m_Coroutines.ToArray()) co.Stop();
			m_Coroutines.Clear();
		}

		// Deactivation or destruction stops the coroutines.
		internal void StopEverything()
		{
			StopAllCoroutines();
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	// A running coroutine: an IEnumerator stepped once per frame or when what it waits for is over.
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Routine;
		internal bool m_Done;
		internal int m_ResumeFrame;
		internal double m_ResumeTime;
		internal Coroutine m_WaitFor, m_Parent;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; }

		internal bool Ready
		{
			get
			{
				return !m_Done && Engine.s_FrameCount >= m_ResumeFrame
					&& (m_WaitFor == null || m_WaitFor.m_Done)
					&& Engine.s_Time >= m_ResumeTime - 1e-6;
			}
		}

		internal void Step()
		{
			m_WaitFor = null;
			m_ResumeTime = 0;
			object current;
			try
			{
				if (!m_Routine.MoveNext()) { Finish(); return; }
				current = m_Routine.Current;
			}
			catch (Exception ex)
			{
				Messages.LogException(ex);
				Finish();
				return;
			}
			m_ResumeFrame = Engine.s_FrameCount + 1;
			if (current is WaitForSeconds w) m_ResumeTime = Engine.s_Time + w.m_Seconds;
			else if (current is Coroutine c) Wait(c);
			else if (current is IEnumerator e) Wait(m_Owner.StartCoroutine(e));
		}

		void Wait(Coroutine child)
		{
			if (child == null || child.m_Done) return;
			m_WaitFor = child;
			child.m_Parent = this;
		}

		void Finish()
		{
			if (m_Done) return;
			m_Done = true;
			m_Owner.m_Coroutines?.Remove(this);
			// A parent waiting on this coroutine goes on at once, as in Unity.
			var p = m_Parent;
			if (p != null && !p.m_Done && p.m_WaitFor == this && p.m_ResumeFrame <= Engine.s_FrameCount) p.Step();
		}

		internal void Stop()
		{
			m_Done = true;
			m_Owner.m_Coroutines?.Remove(this);
		}
	}
}

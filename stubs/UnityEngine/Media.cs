// Stand-in for the Unity engine (UnityEngine): rendering, animation and sound hold their state and draw or
// play nothing — Renderer/SpriteRenderer, Material, Texture/Texture2D, Animator, AudioSource/AudioClip.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		[SerializeField] Material m_Material;
		[NonSerialized] bool m_OwnMaterial;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// As Unity: the first read gives this renderer its own copy of the shared material.
		public Material material
		{
			get
			{
				if (!m_OwnMaterial)
				{
					m_Material = m_Material == null ? new Material("Default-Material") : (Material)m_Material.CloneAsset();
					m_Material.m_Name = m_Material.m_Name.Replace("(Clone)", "") + " (Instance)";
					m_OwnMaterial = true;
				}
				return m_Material;
			}
			set { m_Material = value; m_OwnMaterial = true; }
		}
	}

	public sealed class SpriteRenderer : Renderer
	{
		[SerializeField] Color m_Color = Color.white;

		public Color color { get { return m_Color; } set { m_Color = value; } }
	}

	public sealed class Material : Object
	{
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		internal Material(string name) { m_Name = name; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }

		internal override Object CloneAsset()
		{
			var copy = (Material)base.CloneAsset();
			copy.m_Offsets = new Dictionary<string, Vector2>(m_Offsets);
			return copy;
		}
	}

	public class Texture : Object { }

	public sealed class Texture2D : Texture
	{
		internal Texture2D(string name) { m_Name = name; }
	}

	public struct AnimatorStateInfo
	{
		readonly float m_Time;
		internal AnimatorStateInfo(float normalizedTime) { m_Time = normalizedTime; }

		// Loops played since the state began: game time * speed, one loop a second.
		public float normalizedTime { get { return m_Time; } }
	}

	public sealed class Animator : Behaviour
	{
		[NonSerialized] string m_State;
		[NonSerialized] double m_Progress, m_Since;
		[NonSerialized] float m_Speed = 1f;

		double Progress { get { return m_Progress + (Engine.s_Time - m_Since) * m_Speed; } }

		public float speed
		{
			get { return m_Speed; }
			set { m_Progress = Progress; m_Since = Engine.s_Time; m_Speed = value; }
		}

		// As Unity: playing the state already playing does not restart it.
		public void Play(string stateName)
		{
			if (m_State == stateName) return;
			m_State = stateName;
			m_Progress = 0;
			m_Since = Engine.s_Time;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo((float)Progress);
		}

		// Deactivating the object resets the animator to its default state, as Unity does.
		void OnDisable()
		{
			m_State = null;
			m_Progress = 0;
			m_Since = Engine.s_Time;
		}
	}

	public sealed class AudioClip : Object
	{
		public AudioClip(string name) { m_Name = name; }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] AudioClip m_Clip;
		[SerializeField] bool m_Loop, m_Mute;
		[NonSerialized] bool m_Playing;

		public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
		public bool loop { get { return m_Loop; } set { m_Loop = value; } }
		public bool mute { get { return m_Mute; } set { m_Mute = value; } }
		// Nothing is decoded, so a clip has no length: it plays until Stop.
		public bool isPlaying { get { return m_Playing && m_Clip != null; } }

		public void Play() { m_Playing = true; }
		public void Stop() { m_Playing = false; }
		public void PlayOneShot(AudioClip clip) { }

		void OnDisable() { m_Playing = false; }
	}
}

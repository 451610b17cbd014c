// Stand-in for the EasyMotion2D asset package: a sprite renderer that holds its color and depth,
// and a sprite animation that plays clips in game time and, at the times the player program
// registered for a clip (Engine.RegisterClip), sends its events as messages to its object with a
// SpriteAnimationEvent.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMotion2D
{
	public class SpriteRenderer : MonoBehaviour
	{
		public Color color = Color.white;
		public int depth;
	}

	public class CollisionComponent : MonoBehaviour
	{
	}

	public class SpriteAnimationEvent
	{
		public int intParameter;
	}

	public class SpriteAnimationState
	{
		public string name;
		public float length = 1f;
		public bool loop;
		public float time;
		public float speed = 1f;
		public float normalizedSpeed = 1f;
		public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
	}

	public class SpriteAnimation : MonoBehaviour, IClipPlayer
	{
		/// <summary>The clip that Play() plays; set by the prefab.</summary>
		public string defaultClip = string.Empty;
		readonly Dictionary<string, SpriteAnimationState> m_states = new Dictionary<string, SpriteAnimationState>();
		SpriteAnimationState m_current;
		int m_plays;

		public SpriteAnimationState this[string name]
		{
			get
			{
				SpriteAnimationState s;
				if (!m_states.TryGetValue(name, out s))
				{
					ClipInfo info = Engine.FindClip(name);
					s = new SpriteAnimationState { name = name, length = info.length, loop = info.loop };
					m_states[name] = s;
				}
				return s;
			}
		}
		/// <summary>The clip playing, or null.</summary>
		public SpriteAnimationState current { get { return m_current; } }

		/// <summary>The default clip plays automatically when the object is enabled.</summary>
		void OnEnable() { if (defaultClip.Length > 0) Play(); }
		public void Play() { Play(defaultClip); }
		/// <summary>Plays from the state's time; a stopped or finished clip is rewound.</summary>
		public void Play(string name)
		{
			SpriteAnimationState next = this[name];
			if (m_current != next) Stop();
			m_current = next;
			m_plays++;
		}
		public void Stop()
		{
			if (m_current != null) m_current.time = 0f;
			m_current = null;
		}
		public void StopAll() { Stop(); }

		void IClipPlayer.Tick(float dt)
		{
			SpriteAnimationState s = m_current;
			int plays = m_plays;
			if (s == null || s.speed == 0f) return;
			float from = s.time;
			s.time += dt * s.speed;
			ClipInfo info = Engine.FindClip(s.name);
			foreach (ClipEvent e in info.events)
			{
				if (m_current != s || m_plays != plays) return;
				if (e.time > from && e.time <= s.time)
					SendMessage(e.name, new SpriteAnimationEvent { intParameter = e.intParameter }, SendMessageOptions.DontRequireReceiver);
			}
			if (m_current == s && m_plays == plays && s.time >= s.length)
			{
				if (s.loop) s.time -= s.length;
				else Stop();
			}
		}
	}
}

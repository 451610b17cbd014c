// Stand-in for the SmoothMoves asset package: a bone animation that plays clips in game time and,
// at the times the player program registered for a clip (Engine.RegisterClip), hands its user
// triggers to the registered delegates. Mesh colors are held; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class UserTriggerEvent
	{
		public string tag;
	}

	public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

	public class BoneAnimation : MonoBehaviour, IClipPlayer
	{
		/// <summary>The clip that Play() plays; set by the prefab.</summary>
		public string defaultClip = string.Empty;
		public bool updateColors;
		public Color mMeshColor = Color.white;
		readonly List<UserTriggerDelegate> m_triggers = new List<UserTriggerDelegate>();
		string m_clip;
		float m_time;
		int m_plays;

		/// <summary>The clip playing, or null.</summary>
		public string current { get { return m_clip; } }

		public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate) { m_triggers.Add(triggerDelegate); }
		public void SetMeshColor(Color meshColor) { mMeshColor = meshColor; }
		/// <summary>The default clip plays automatically when the object is enabled.</summary>
		void OnEnable() { if (defaultClip.Length > 0) Play(); }
		public void Play() { Play(defaultClip); }
		public void Play(string clipName) { m_clip = clipName; m_time = 0f; m_plays++; }
		public void Stop() { m_clip = null; }
		/// <summary>Would swap a texture of the atlas; there is no atlas here.</summary>
		public void SwapTexture(string originalAtlas, string originalTexture, string newAtlas, string newTexture) { }

		/// <summary>The transform of the bone of that name: a child object of that name.</summary>
		public Transform GetSpriteTransform(string boneName)
		{
			foreach (Transform t in GetComponentsInChildren<Transform>()) if (t.name == boneName) return t;
			return null;
		}

		void IClipPlayer.Tick(float dt)
		{
			string clip = m_clip;
			int plays = m_plays;
			if (clip == null) return;
			float from = m_time;
			m_time += dt;
			ClipInfo info = Engine.FindClip(clip);
			foreach (ClipEvent e in info.events)
			{
				if (m_plays != plays || m_clip == null) return;
				if (e.time > from && e.time <= m_time)
					foreach (UserTriggerDelegate d in m_triggers.ToArray()) d(new UserTriggerEvent { tag = e.name });
			}
			if (m_plays == plays && m_clip != null && m_time >= info.length)
			{
				if (info.loop) m_time -= info.length;
				else m_clip = null;
			}
		}
	}
}

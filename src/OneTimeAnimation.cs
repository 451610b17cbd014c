/*
 * Plays a SmoothMoves bone animation once, reacting to the user triggers registered in Start. An
 * end trigger marks the object for destruction or deactivation on the next Update. Thunder and
 * meteor triggers ask the Player object to apply that skill's damage.
 */
using UnityEngine;
using SmoothMoves;

public class OneTimeAnimation : MonoBehaviour 
{
	private BoneAnimation m_anim;
	private int m_life = 1;
	private bool m_isDestory = true;

	void Start () 
	{
	   m_anim = GetComponent<BoneAnimation>();
	   m_anim.RegisterUserTriggerDelegate(UserTrigger);
	}

	void OnDestroy()
	{
	}

	/// <summary>
	/// Playback restarts only once Start has set m_anim; if this runs earlier, the animation is not
	/// restarted.
	/// </summary>
	void initialize(bool isDestory)
	{
		m_isDestory = isDestory;
		m_life = 0;
		if(m_anim != null)
		{
			m_anim.Stop();
			m_anim.Play();
		}
	}

	void Update()
	{
		if(m_life < 0)
		{
			if(m_isDestory)
				DestroyImmediate(gameObject);
			else
				gameObject.SetActive(false);
		}
	}

	public void UserTrigger(UserTriggerEvent evt)
	{
		if(evt.tag == "EndAnimation")
		{
			// Removal happens in the following Update, not inside the trigger callback.
			m_life = -1;
		}
		else if(evt.tag == "DamageSkillThunder")
		{
			GameObject.Find("Player").SendMessage("DamageSkillThunder", SendMessageOptions.DontRequireReceiver);
		}
		else if(evt.tag == "DamageSkillMeteo")
		{
			GameObject.Find("Player").SendMessage("DamageSkillMeteo", SendMessageOptions.DontRequireReceiver);
		}
	}
}

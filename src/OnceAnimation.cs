/*
 * Plays an EasyMotion2D sprite animation once. Its end event sets m_life to -1, and the next
 * Update then destroys the object or only deactivates it. A revival effect also tells the Player
 * object about the revival.
 */
using UnityEngine;

public class OnceAnimation : MonoBehaviour 
{
	private EasyMotion2D.SpriteAnimation m_anim;
	private int m_life = 1;
	private bool m_isDestory = true;

	void Start () 
	{
	   m_anim = GetComponent<EasyMotion2D.SpriteAnimation>();
	}

	void OnDestroy()
	{
	}
		
	void initialize(bool isDestory)
	{
		m_isDestory = isDestory;
		m_life = 0;
		if(m_anim != null)
		{
			m_anim.StopAll();
			m_anim.Play();
		}
	}

	void Update()
	{
		// m_life starts at 1 and initialize sets it to 0, so only EndAnimation removes the object.
		if(m_life < 0)
		{
			if(m_isDestory)
				DestroyImmediate(gameObject);
			else
				gameObject.SetActive(false);
		}
	}

	void EndAnimation(EasyMotion2D.SpriteAnimationEvent evt)
	{
		m_life = -1;

		if(name.Contains("revival@2x"))
			GameObject.Find("Player").SendMessage("DidRevival", SendMessageOptions.DontRequireReceiver);
	}
}

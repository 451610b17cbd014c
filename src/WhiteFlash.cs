/*
 * Animates a sprite's alpha every frame. In mode 0 it blinks: hidden for 0.3 s, then shown for 0.3
 * s, repeating. In mode 1 it fades in at one alpha unit per second and destroys its object once
 * fully opaque. m_type starts at 0.
 */
using UnityEngine;
using EasyMotion2D;

public class WhiteFlash : MonoBehaviour {
	int m_type;
	float m_timer;
	SpriteRenderer m_sprite;
	// Use this for initialization
	void Start () {
		m_sprite = GetComponent<SpriteRenderer>();
		m_sprite.color.a = 0.0f;
		m_timer = 0.0f;
	}
	
	// Update is called once per frame
	void Update () {
		if(m_type == 0)
		{
			m_timer += Time.deltaTime;
			m_sprite.color.a = m_timer > 0.3f ? 1.0f : 0.0f;
			if(m_timer > 0.6f) m_timer = 0.0f;
		}
		else if(m_type == 1)
		{
			m_sprite.color.a += Time.deltaTime;
			if(m_sprite.color.a >= 1.0f)
			{
				m_sprite.color.a = 1.0f;
				Destroy(this.gameObject);				
			}
			
		}
	}
	void createflash(int type)
	{
		m_type = type;
	}
}

/*
 * Shared base holding health, attack, rendering and timer state for game characters, with an
 * add_hp setter and combinable bit flags.
 */
using UnityEngine;
using EasyMotion2D;

public class GObject : MonoBehaviour {

	//[global state]
	public int m_idnr;
	public int m_mhp;
	public int m_chp;
	public int m_atk;
	public int m_blowed;
	public int m_blowatk;
	public AudioClip[] m_snd;
	
	protected SpriteRenderer m_spriterender;
	protected SpriteAnimation m_anim;
	protected CollisionComponent m_collisioncomponent;
	protected GameObject m_runs;
	protected int m_hitpoint;
	protected int m_healpoint;

	public int m_kind;
	protected int m_life=1;
	protected Vector3 m_velocity;
	protected float m_damagetimer;
	protected float m_hpgage_timer;
	protected float m_damagestandtimer;
	protected float[] m_origincolor = new float[3];
	protected GameObject m_shadow;
	protected SpriteRenderer m_shadowrender;

	public uint m_flag;
	public static uint EF_BLOW = 0x01;
	public static uint EF_KNOCKDOWN = 0x02;
	public static uint EF_BLOWPER = 0x04;

	public float m_speed = 20;
	public float m_range = 60;
	protected Vector3 m_dmgpoint = new Vector3(0,0,0);
	// Use this for initialization
	void Awake () {
	}

	// Update is called once per frame
	void Update () {	
	}
	void Start() {
	}
	void set_damage(int p)
	{
	}

	public void add_hp(int hp)
	{
		// Stores the amount only; m_chp is not changed here.
		m_healpoint = hp;
	}
	public void addFlag(uint flag)
	{
		if( (m_flag & flag)!= flag ){
			m_flag |= flag;
		}
	}
	public void popFlag(uint flag)
	{
		if( (m_flag & flag)!= 0 ){
			// Clears only the given bits; flags combine, so EF_BLOW|EF_KNOCKDOWN is 0x03.
			m_flag &= ~flag;
		}		
	}

}

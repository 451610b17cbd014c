/*
 * Runs a dropped pickup through idle, take and gone. The end event of the idle animation arms the
 * item. Once armed, the player coming within 80 units on x starts the take animation and a sound.
 * The end of the take animation makes the item report its kind to the game-state object and hide.
 * Animation changes are requested through set_anim and applied in OnGUI. An armed item that is
 * never taken hides after 10 seconds.
 */
using UnityEngine;
using EasyMotion2D;

public class GDropItem : MonoBehaviour {

	int m_step;
	GameObject m_player;
	GameObject m_runs;
	float m_lifetimer;

	string m_state;
	string m_changestate;
	SpriteAnimation m_anim;
	/// <summary>
	/// Set from the tag: 0 gold, 1 jewel, 2 bread. It also offsets the sound index, so a jewel
	/// plays wave 19.
	/// </summary>
	int m_kind;
	int m_life;

	void Awake()
	{
		m_anim = GetComponent<SpriteAnimation>();
		m_runs = GameObject.FindWithTag ("GameState");
		m_player = GameObject.Find ("Player");
	}
	void Start() {
		m_anim.Play ();
		if (this.tag == "DropGold") {
			m_kind = 0;
			set_anim ("Goldidle01@2x");
		}else
		if (this.tag == "DropJewel") {
			m_kind = 1;
			set_anim ("jewelryidle01@2x");			
		}else
		if (this.tag == "DropBread") {
			m_kind = 2;
			set_anim ("Meatidle01@2x");
		}
	}

	void set_anim(string animname)
	{
		if( this.m_changestate!=null && this.m_changestate.Length>0 &&
		    this.m_changestate.CompareTo(animname)==0){
			return;
		}
		this.m_changestate = animname;
	}
	void initialize()
	{
		m_life = 0;
		m_state = string.Empty;
		m_anim.Stop ();
		m_step = 0;
		m_lifetimer = 0;
		Start ();
	}

	// Update is called once per frame
	void Update () {
		if (m_step == 0) {
			return;
		}
		if (m_life < 0) {
			m_runs.SendMessage("taking_item",m_kind,SendMessageOptions.DontRequireReceiver);
			this.gameObject.SetActive(false);
			return;
		}
		float dx = Mathf.Abs(transform.position.x - m_player.transform.position.x);
		if( m_step==1 && dx < 80 ){
			m_step = 2;
			m_runs.SendMessage ("play_wave",18+m_kind,SendMessageOptions.DontRequireReceiver);
			if( m_kind==0 ){
				set_anim("Goldtake01@2x");
			}else
			if( m_kind==1 ){
				set_anim("jewelrytake01@2x");
			}else{
				set_anim("Meattake01@2x");
			}
		}
		m_lifetimer += Time.smoothDeltaTime;
		if (m_lifetimer > 10) {
			this.gameObject.SetActive(false);
			return;
		}
	}
	void OnGUI()
	{
		// Plays only when the requested name differs from the current one, so repeated requests
		// don't restart the animation.
		if( m_state==null || m_state.Length<1 || m_state.CompareTo(m_changestate)!= 0 ){
			m_state = m_changestate;
			m_anim.Play( m_state );			
		}
	}

	void EndIdle(SpriteAnimationEvent evt)
	{
		m_step = 1;
	}
	void EndTake(SpriteAnimationEvent evt)
	{
		m_life = -1;
	}
}

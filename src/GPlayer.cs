/*
 * Controls the player hero in a side-scrolling battle. Each frame, Update reads mouse or touch
 * input on two move buttons, moves the hero along x, pans the layered cameras, and ticks the
 * cooldowns, healing, damage tint, blood overlay and dragon-power lifetime. Attacks and skills
 * start from UI button callbacks that set an animation state. The bone animation then fires tagged
 * triggers through UserTrigger, which damage "Mob"-tagged objects within horizontal range and
 * return the hero to idle. Static fields such as m_state, m_gameover, m_bossclr and the two layer
 * cameras are shared; Awake resets them and must run before Start, which reads the camera
 * positions. Death and stage clear end in LateUpdate fade-ins that notify the game-state object by
 * SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;

using SmoothMoves;


public class GPlayer : GObject {

	/// <summary>
	/// Units per second at full acceleration. move_player scales it by m_direction.x and
	/// m_moveaccel.
	/// </summary>
	private const float MOVESPEED = 150.0f;
	private const float YPOSITION = -405;
	/// <summary>
	/// Seconds between auto-heal ticks in update_timer.
	/// </summary>
	private const float TIMECHECK = 1.0f;

	/// <summary>
	/// Two move buttons. Index 0 reports hit value 1 (move left) and index 1 reports 2 (move
	/// right).
	/// </summary>
	public UIImageButton[] m_butMove;
	public UISlider m_sliderHP;
	public UISlider m_sliderAttack;
	/// <summary>
	/// Indexed by skill slot 0..1, parallel to define._selected_skill. Start hides a slot's slider
	/// and button when that slot holds 0.
	/// </summary>
	public UISlider[] m_sliderSkill;
	public UIImageButton m_butAttack;
	public UIImageButton[] m_butSkill;
	public UISprite m_bloodscreen;
	public UISprite m_failtext;
	public UISprite m_resultback;
	public UISprite m_successtext;
	public UICamera m_uicamera;
	/// <summary>
	/// move_camera writes the x of elements 0..3, so at least four cameras are expected.
	/// GetScreenPosition picks among 0..2 by world y.
	/// </summary>
	public Camera[] m_cameras;
	public static Camera m_cameraLayer02;
	public static Camera m_cameraLayer03;
	public Vector2 m_direction = new Vector2(1.0f,0.0f);

	public static Texture2D m_texhp = null;
	public static float m_landscapewidth = 1200.0f;
	public static float m_landscape_ratio = 1.0f;
	/// <summary>
	/// Nonzero once clear or failure has begun. Update then stops running, and set_damage ignores
	/// hits.
	/// </summary>
	public static int m_gameover = 0;
	/// <summary>
	/// While non-null, move_player rejects any step whose new x would pass this object's x.
	/// </summary>
	public static GSoldier m_bossclr = null;
	public static bool m_touchenabled = true;

	/// <summary>
	/// The numeric order matters. Input is read only at State_Move or below, and clicks are refused
	/// at State_Attack or above. onClickSkill maps skill id n to State_Slash + (n-1), so id 1 gives
	/// Slash and id 7 gives Meteo.
	/// </summary>
	public enum PlayerState {
		State_None,
		State_Idle = 1,
		State_Move = 2,
		State_Attack = 3,
		State_Damage = 4,
		State_Down = 5,
		State_Slash = 6,
		State_ThrowSword = 7,
		State_Food = 8,
		State_AngryStroke = 9,
		State_DragonPower = 10,
		State_Thunder = 11,
		State_Meteo = 12,
	};
	
	/// <summary>
	/// 0 when no move button is held, otherwise the held button's hit value 1 or 2. onClickMove is
	/// only called when this value changes.
	/// </summary>
	int m_isMoveKey;
	public static PlayerState m_state = PlayerState.State_Idle;
	/// <summary>
	/// set_anim writes both fields together and compares against this one, so the same animation is
	/// not restarted.
	/// </summary>
	public static PlayerState m_changestate = PlayerState.State_Idle;

	BoneAnimation m_anims;

	/// <summary>
	/// Set to 1 while a move button is held. After release it decays at 5 per second, reaching 0
	/// after about 0.2 s.
	/// </summary>
	float m_moveaccel;
	/// <summary>
	/// Seconds of invincibility granted by the first lethal hit. Hits are ignored while it is above
	/// 4, and auto-heal pauses while it is positive.
	/// </summary>
	float m_unrivaltimer;
	float m_timer_autoheal;
	float m_bloodtimer;

	/// <summary>
	/// Attack cooldown in seconds, capped at 2.
	/// </summary>
	float m_timer_att;
	float[] m_timer_skill = new float[2];

	float[] m_camy = new float[3];

	/// <summary>
	/// Maximum ray distance for the move-button raycasts.
	/// </summary>
	float m_dist = 100000.0f;

	/// <summary>
	/// Ids of mobs already struck by the current sword throw. A null list means no throw is active;
	/// runSkill(2) creates it, and StartSkill and EndAttack clear it.
	/// </summary>
	List<int> m_throwhits;
	float m_throwtimer;

	/// <summary>
	/// Effect object that follows the hero while dragon power lasts. A positive m_timer_dragonpower
	/// boosts attack in get_currentatk.
	/// </summary>
	GameObject m_dragonpower;
	float m_timer_dragonpower;
	private const float MAX_DRAGONTIME = 15.0f;
	
	/// <summary>
	/// Resets the static state so values from a previous scene do not carry over. It also registers
	/// UserTrigger for animation events and saves the mesh color that update_timer restores after
	/// the damage tint.
	/// </summary>
	void Awake() {
		m_bossclr = null;
		m_gameover = 0;
		m_state = PlayerState.State_Idle;
		m_changestate = PlayerState.State_Idle;
		m_runs = GameObject.FindWithTag("GameState");
		m_anims = gameObject.GetComponent<BoneAnimation>();
		
		GameObject mo = GameObject.Find("Camera2DLayer02");
		m_cameraLayer02 = mo.GetComponent<Camera>();
		mo = GameObject.Find("Camera2DLayer03");
		m_cameraLayer03 = mo.GetComponent<Camera>();
		
		m_texhp = Resources.Load("data/hp") as Texture2D;
		
		m_anims.RegisterUserTriggerDelegate(this.UserTrigger);
		m_anims.updateColors = true;
		m_origincolor[0] = m_anims.mMeshColor.r;
		m_origincolor[1] = m_anims.mMeshColor.g;
		m_origincolor[2] = m_anims.mMeshColor.b;
	}

	// Use this for initialization
	void Start ()
	{
		// Writes max HP and attack from skill level slot 0 into define. The hero's own HP comes
		// from WeaponData.get_hp instead.
		define._mhp = SkillData.getHp(0,define._skillLv[0]);
		define._atk = SkillData.getAtk(0,define._skillLv[0]);
		
		m_range = 110.0f;
		m_mhp = m_chp = WeaponData.get_hp();
		// The shadow is a separate object; move_player moves it to the hero's position every
		// frame.
		m_shadow = (GameObject)Instantiate(Resources.Load("prefabs/shadow"),gameObject.transform.position, Quaternion.identity);
		m_shadow.transform.localScale = new Vector3(0.7f,0.7f,1);
		m_shadowrender = m_shadow.GetComponent<EasyMotion2D.SpriteRenderer>();
		
		m_sliderHP.sliderValue = 1.0f;
		m_sliderAttack.sliderValue = 0.0f;
		m_camy[0] = m_cameraLayer02.transform.position.y;
		m_camy[1] = m_cameraLayer03.transform.position.y;
		
		// The attack button stays hidden until update_timer fills the 2-second cooldown.
		m_butAttack.gameObject.SetActive(false);
		for (int i=0;i<2;i++) {
			if (define._selected_skill[i] == 0) {
				m_sliderSkill[i].gameObject.SetActive(false);
				m_butSkill[i].gameObject.SetActive(false);
			}
			else {
				// Image names use the two-digit skill id. For example, skill 3 gives
				// "skill03_1@2x" for the button and "skill03_0@2x" for the slider background.
				string imagename = string.Format("skill{0:00}_1@2x",define._selected_skill[i]);
				string imagename2 = string.Format("skill{0:00}_0@2x",define._selected_skill[i]);
				define.Instance.set_image_NGUIImageButton(m_butSkill[i],imagename,imagename);
				
				m_sliderSkill[i].sliderValue = 0.0f;
				define.Instance.set_image_NGUISlider(m_sliderSkill[i],imagename2,imagename);
			}
		}
		if (define._useweapon > 0) {
			m_anims.SwapTexture ("Hero@2x", "00_00_00w0@2x", "Hero@2x", "00_00_00w" + WeaponData.getDB().portrait + "@2x");
		}
	}
	
	void OnDestroy() {
		m_texhp = null;
	}

	/// <summary>
	/// Runs once per frame from Update. It advances cooldowns, applies queued healing, and expires
	/// the timed visual effects.
	/// </summary>
	void update_timer() {
		m_timer_att += Time.deltaTime;
		if (m_timer_att >= 2.0f) {
			m_timer_att = 2.0f;
			if (!m_butAttack.gameObject.activeSelf) {
				m_butAttack.gameObject.SetActive(true);
			}
		}
		// Slider fill is the fraction of the 2-second cooldown; for example, 0.5 s elapsed gives
		// 0.25.
		m_sliderAttack.sliderValue = m_timer_att / 2.0f;
		for (int i=0;i<2;i++) {
			if (define._selected_skill[i] > 0)
			{
				SkillDB db = SkillData.arrays[define._selected_skill[i]];
				m_timer_skill[i] += Time.deltaTime;
				if (m_timer_skill[i] >= db.cooltime) {
					m_timer_skill[i] = db.cooltime;
					if (!m_butSkill[i].gameObject.activeSelf) {
						m_butSkill[i].gameObject.SetActive(true);
					}
				}
				m_sliderSkill[i].sliderValue = m_timer_skill[i] / db.cooltime;
			}
		}		
		// Outside invincibility, each TIMECHECK interval queues 2.5% of max HP, truncated. With
		// 400 max HP that is 10 per second; below 40 max HP it is 0.
		if (m_unrivaltimer > 0.0f) {
			m_unrivaltimer -= Time.smoothDeltaTime;
			if (m_unrivaltimer <= 0.0f) {
				m_unrivaltimer = 0.0f;
			}
		}
		else {
			m_timer_autoheal += Time.smoothDeltaTime;
			if (m_timer_autoheal > TIMECHECK) {
				m_timer_autoheal = 0.0f;
				m_healpoint = (int)(m_mhp * 0.025f);
			}
		}
		// DidRevival also fills m_healpoint with full weapon HP, so revival health is applied here
		// and clamped to the maximum.
		if (m_healpoint > 0) {
			m_chp += m_healpoint;
			if (m_chp > m_mhp) {
				m_chp = m_mhp;
			}
			m_healpoint = 0;
			m_sliderHP.sliderValue = (float)m_chp / (float)m_mhp;
		}
		// Ends the 0.1 s red tint that set_damage applies.
		if (m_chp > 0 && m_damagetimer > 0.0f) {
			m_damagetimer -= Time.smoothDeltaTime;
			if (m_damagetimer <= 0.0f) {
				m_damagetimer = 0.0f;
				m_anims.SetMeshColor(new Color(m_origincolor[0],m_origincolor[1],m_origincolor[2],1.0f));
			}
		}
		if (m_chp > 0 && m_bloodtimer > 0.0f) {
			m_bloodtimer -= Time.smoothDeltaTime;
			if (m_bloodtimer <= 0.0f) {
				m_bloodtimer = 0.0f;
				m_bloodscreen.gameObject.SetActive(false);
			}
			// Lerp clamps its t to 0..1, so p = 1.8 × timer, capped at 0.6. The overlay stays at
			// 0.6 until the timer drops below 1/3, then fades; at timer 0.2, p is 0.36.
			float p = Mathf.Lerp(0.0f,0.6f,m_bloodtimer)*3.0f;
			if (p > 0.6f) {
				p = 0.6f;
			}
			m_bloodscreen.alpha = p;
		}

		// Keeps the dragon effect on the hero at z -1 and destroys it after MAX_DRAGONTIME
		// seconds.
		if (m_dragonpower != null) {	// dragon powerskill 을 사용하고 있을때..
			m_dragonpower.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,-1.0f);
			m_timer_dragonpower += Time.deltaTime;
			if (m_timer_dragonpower > MAX_DRAGONTIME) {
				m_timer_dragonpower = 0.0f;
				DestroyImmediate(m_dragonpower);
				m_dragonpower = null;
			}
		}
	}

	/// <summary>
	/// While a sword throw is active, checks hits every 0.1 s. A living mob is hit if it is within
	/// 30 units on x of the thrown weapon sprite, or within m_range of the hero. Every qualifying
	/// mob's id is recorded so it is never hit twice, but only the first five recorded ids take
	/// damage.
	/// </summary>
	void update_skill() {
		if (m_state == PlayerState.State_ThrowSword) {	// thorw swordskill update
			int dist_check = 30;
			m_throwtimer += Time.deltaTime;
			Transform ext = m_anims.GetSpriteTransform("skill1weapon");
			// Needs the "skill1weapon" sprite and a hit list created by runSkill(2).
			if (ext != null && m_throwhits != null && m_throwtimer > 0.1f) {
				m_throwtimer = 0;
				int currentatk = get_currentatk(2);
				GameObject[] objs = GameObject.FindGameObjectsWithTag("Mob");
				if (objs.Length > 0) {
					foreach (GameObject mob in objs) {
						GSoldier gs = mob.GetComponent<GSoldier>();
						if (gs.m_chp <= 0)
							continue; // 죽은 몬스터는 공격하지 않는다!
						int pass = 0;
						foreach (int hit in m_throwhits) {
							if (hit == gs.m_idnr) {
								pass = 1;
								break;
							}
						}
						if (pass > 0) continue; // 안되!
						float mydist = mob.transform.position.x - ext.position.x;
						float mydist2 = mob.transform.position.x - this.transform.position.x;
						if (Mathf.Abs(mydist) < dist_check || Mathf.Abs(mydist2) < m_range) { // 플레어 정렬도 감안하시!
							m_throwhits.Add(gs.m_idnr);
							if (m_throwhits.Count <= 5) {
								mob.SendMessage("set_damage",currentatk,SendMessageOptions.DontRequireReceiver);
								gs.addFlag(EF_BLOW);
								Vector3 vt = mob.transform.position;
								GameObject hitobj = GameRuns.find_charobj("prefabs/blood01@2x");
								hitobj.transform.position = new Vector3(vt.x,FindCamY(vt.y+40),-1.0f);
								hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
								hitobj.transform.localScale = new Vector3(1.0f*define.rbd,1.0f*define.rbd,1);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Clears the failure overlay and the game-over flag, then spawns a revival effect beside the
	/// body sprite. Health and idle state are restored later in DidRevival.
	/// </summary>
	void set_revival()
	{
		m_gameover = 0;
		m_bloodtimer = 0.0f;
		m_bloodscreen.gameObject.SetActive(false);
		m_bloodscreen.alpha = 0.0f;
		m_failtext.gameObject.SetActive(false);
		m_resultback.gameObject.SetActive(false);		
		m_failtext.alpha = 0;
		m_resultback.alpha = 0;
		Transform ext = m_anims.GetSpriteTransform("body");
		if (ext != null) {
			GameObject hitobj = GameRuns.find_charobj("prefabs/revival@2x");
			hitobj.transform.position = new Vector3(ext.position.x-30,FindCamY(ext.position.y),-1.0f);
			hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// m_changestate is still State_Down at this point, so set_anim does play the idle clip.
	/// </summary>
	void DidRevival() {
		m_healpoint = WeaponData.get_hp();
		m_shadow.SetActive(true);
		set_anim(PlayerState.State_Idle,"Heroidle");
		m_runs.SendMessage("didRevival",SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Movement runs before the camera so the camera eases toward this frame's position.
	/// </summary>
	void Update() {
		if (m_state == PlayerState.State_Down || GameRuns.m_state > GameRuns.GameState.BPause || m_gameover > 0) // 다운 상태, 클리어 상태...
			return;
	
		move_player();
		move_camera();
		update_timer();
		update_skill();
	}
	
	/// <summary>
	/// Failure text fades in at 0.3 per second, about 3.3 s. set_gameover is sent once, because
	/// alpha is then held at 1 and the branch stops running. The background follows but is capped
	/// at 0.6. Success text fades in at 0.5 per second and then sends show_clearwindow.
	/// </summary>
	void LateUpdate() {
		if (m_state == PlayerState.State_Down || m_gameover > 0) {
			if (m_failtext.gameObject.activeSelf) {
				if (m_failtext.alpha < 1.0f) {
					m_failtext.alpha += Time.smoothDeltaTime * 0.3f;
					if (m_failtext.alpha >= 1.0f) {
						m_failtext.alpha = 1.0f;
						m_runs.SendMessage("set_gameover",SendMessageOptions.DontRequireReceiver);
					}
					m_resultback.alpha = m_failtext.alpha;
					if (m_resultback.alpha > 0.6f) m_resultback.alpha = 0.6f;
				}
			}
		}
		if (m_successtext.gameObject.activeSelf)
		{
			if (m_successtext.gameObject.activeSelf) {
				if (m_successtext.alpha < 1.0f) {
					m_successtext.alpha += Time.smoothDeltaTime * 0.5f;
					if (m_successtext.alpha >= 1.0f) {
						m_successtext.alpha = 1.0f;
						m_runs.SendMessage("show_clearwindow",SendMessageOptions.DontRequireReceiver);
					}
					m_resultback.alpha = m_successtext.alpha;
					if (m_resultback.alpha > 0.6f) m_resultback.alpha = 0.6f;
				}
			}
		}
	}

	void OnGUI(){
	}
	
	/// <summary>
	/// World y below 1500 uses camera 0, above 2500 uses camera 2, and anything in between uses
	/// camera 1.
	/// </summary>
	public Vector3 GetScreenPosition(Vector3 position) {
		if (position.y < 1500)
			return m_cameras[0].WorldToScreenPoint(position);
		if (position.y > 2500)
			return m_cameras[2].WorldToScreenPoint(position);
		return m_cameras[1].WorldToScreenPoint(position);
	}

	/// <summary>
	/// Does nothing when the target state equals m_changestate. This lets the move animation be
	/// requested repeatedly without restarting the clip.
	/// </summary>
	void set_anim(PlayerState state,string animname) {
		if (m_changestate == state)
			return;
		m_anims.Play(animname);
		m_state = state;
		m_changestate = state;
	}

	/// <summary>
	/// The sign of x sets facing. Callers pass -direction × |scale|, so moving right (1) gives a
	/// negative x scale.
	/// </summary>
	void set_scale(float x,float y) {
		Vector3 newScale = transform.localScale;
		newScale.Set(x,y,1);
		transform.localScale = newScale;
	}

	void move_player() {
		float screencenterpos = Screen.width/2;
		if (Input.GetMouseButton(0) || Input.touchCount > 0) {
			float spx = m_cameraLayer02.WorldToScreenPoint(gameObject.transform.position).x;
			float dx = spx - screencenterpos;
			if (Mathf.Abs(dx) > 40) { // 40픽셀정도 떨어진 곳을 터치하면... 가운데 서있는 캐릭터를 가운데 정렬 시키도록 한다.!
				screencenterpos = spx;
			}
		}
		// Movement only happens while alive. The step is 150 × direction × dt × accel; for
		// example, dt 0.02 at accel 1 moves 3 units.
		Vector3 mypos = transform.position;
		if (m_chp > 0) {
			// When deceleration reaches 0, the hero turns to face right again and goes idle.
			if (m_isMoveKey == 0 && m_moveaccel > 0.0f) {
				m_moveaccel -= Time.smoothDeltaTime*5.0f;
				if (m_moveaccel <= 0.0f) {
					m_moveaccel = 0.0f;
					m_direction.x = 1.0f;
					set_anim(PlayerState.State_Idle,"Heroidle");
					set_scale(-m_direction.x*Mathf.Abs(transform.localScale.x),transform.localScale.y);
				}
			}
			if (m_moveaccel > 0.0f) {
				float npx = mypos.x;
				npx += MOVESPEED * m_direction.x * Time.smoothDeltaTime * m_moveaccel;
				// 보스 몬스터가 있으면 멈추도록한다.
				if (m_bossclr != null && m_bossclr.transform.position.x < npx) {
				} else {
					mypos.x = npx; // 보스가 등장해있는 상황이면, 보스 위치를 넘어갈 수 없도록 정의.
				}
				// 왼쪽 <> 오른쪽
				if (mypos.x < 60.0f) {
					mypos.x = 60.0f;
				}
				if (mypos.x > m_landscapewidth*m_landscape_ratio-50.0f) {
					mypos.x = m_landscapewidth*m_landscape_ratio-50.0f;
				}
			}
		}
		int bhit = 0;
		// Move buttons are only tested in State_None, Idle or Move. The touch test runs after the
		// mouse test, so a touch hit overrides a mouse hit.
		if (m_state <= PlayerState.State_Move) {
			if (Input.GetMouseButton(0)) {
				for (int i=0;i<2;i++) {
					RaycastHit hit;
					Ray ray = m_uicamera.camera.ScreenPointToRay(Input.mousePosition);
					if (m_butMove[i].collider.Raycast(ray,out hit,m_dist)) {
						bhit = i+1;
						break;
					}
				}
			}
			if (Input.touchCount > 0) {
				Vector3 tp = new Vector3(Input.touches[0].position.x,Input.touches[0].position.y,0);
				for (int i=0;i<2;i++) {
					RaycastHit hit;
					Ray ray = m_uicamera.camera.ScreenPointToRay(tp);
					if (m_butMove[i].collider.Raycast(ray,out hit,m_dist)) {
						bhit = i+1;
						break;
					}
				}
			}
		}
		// Releasing both buttons lets m_moveaccel start decaying. Switching directly to the other
		// button calls onClickMove again.
		if (bhit == 0) {
			m_isMoveKey = 0;
		}
		else if (m_state <= PlayerState.State_Move)
		{
			if (m_isMoveKey == 0 || (m_isMoveKey != bhit)) {
				m_isMoveKey = bhit;
				onClickMove(bhit);
			}
		}
		m_shadow.transform.position = mypos;

		// The shadow's draw depth is forced to 50 every frame.
		m_shadowrender.depth = 50;
		gameObject.transform.position = mypos;
	}

	void set_vector3(Vector3 pos,float x,float y,float z) {
		Vector3 newpos = pos;
		newpos.x = x;
		newpos.y = y;
		newpos.z = z;
		pos = newpos;
	}
	
	/// <summary>
	/// Clamps the hero's x to [240, width × ratio − 240], then eases layer 02 10% of the way toward
	/// it each frame. The other cameras copy layer 02's x.
	/// </summary>
	void move_camera() {
		float camcorrection = 240.0f;	// 카메라 좌우 보정거리.
		Vector3 mypos = gameObject.transform.position;
		if (mypos.x < camcorrection) {
			mypos.x = camcorrection;
		}
		if (mypos.x > m_landscapewidth * m_landscape_ratio - camcorrection) {
			mypos.x = m_landscapewidth * m_landscape_ratio - camcorrection;
		}
		float tx = Mathf.Lerp(m_cameraLayer02.transform.position.x,mypos.x,0.1f);
		Vector3 campos = m_cameraLayer02.transform.position;
		campos.Set(tx,m_cameraLayer02.transform.position.y,
		           m_cameraLayer02.transform.position.z);
		m_cameraLayer02.transform.position = campos;
		
		// Parallax for layer 03. newwidth is 720 (integer math), so with the default width of 1200
		// the factor is (720−480)/(1200−480) = 1/3. For example, camera x 600 gives nx = 240 +
		// 360/3 = 360.
		float oldwidth = m_landscapewidth;
		float newwidth = 480*3/2;
		float sccor = (newwidth-480)/(oldwidth-480);
		float nx = camcorrection + (campos.x-240)*sccor;
		if (nx < camcorrection) {
			nx = camcorrection;
		}
		if (nx > newwidth * m_landscape_ratio - camcorrection) {
			nx = newwidth * m_landscape_ratio - camcorrection;
		}
		Vector3 nls = m_cameraLayer03.transform.position;
		nls.Set(nx, nls.y, nls.z);
		m_cameraLayer03.transform.position = nls;

		Vector3 nlspos0 = m_cameras[0].transform.position;
		nlspos0.x = campos.x;
		m_cameras[0].transform.position = nlspos0;
		Vector3 nlspos1 = m_cameras[1].transform.position;
		nlspos1.x = campos.x;
		m_cameras[1].transform.position = nlspos1;
		Vector3 nlspos2 = m_cameras[2].transform.position;
		nlspos2.x = campos.x;
		m_cameras[2].transform.position = nlspos2;
		Vector3 nlspos3 = m_cameras[3].transform.position;	// shockwire cam
		nlspos3.x = campos.x;
		m_cameras[3].transform.position = nlspos3;
	}

	/// <summary>
	/// Setting m_gameover stops Update. LateUpdate then fades in the success text.
	/// </summary>
	void set_gameclear() {
		m_gameover = 1;
		m_successtext.gameObject.SetActive(true);
		m_resultback.gameObject.SetActive(true);
		m_successtext.alpha = 0;
		m_resultback.alpha = 0;
		set_anim(PlayerState.State_Idle,"Heroidle");
	}

	/// <summary>
	/// Reached through the EndDown trigger after the death clip. Because Update stops once
	/// m_gameover is set, the blood overlay keeps its full alpha.
	/// </summary>
	void set_gameover_inplayer() {
		m_gameover = 1;
		m_bloodtimer = 1.0f;
		m_bloodscreen.gameObject.SetActive(true);
		m_bloodscreen.alpha = 1.0f;
		m_failtext.gameObject.SetActive(true);
		m_resultback.gameObject.SetActive(true);
		m_failtext.alpha = 0;
		m_resultback.alpha = 0;
	}
	
	/// <summary>
	/// Hits are ignored during the first second of invincibility (timer above 4), once dead, or
	/// after game over.
	/// </summary>
	void set_damage(int p) {
		if (m_unrivaltimer > 4.0f || m_chp <= 0 || m_gameover > 0)
			return;

		m_chp -= p;
		// The first lethal hit leaves 1 HP and grants 5 s of invincibility. A lethal hit while the
		// timer is still positive kills. For example, at 30 HP a 50-point hit leaves 1 HP; another
		// lethal hit 1.2 s later, with the timer at 3.8, kills. The equality check works because
		// update_timer clamps the timer to exactly 0.
		if (m_chp <= 0) {
			if (m_unrivaltimer == 0.0f) {
				m_chp = 1;
				m_unrivaltimer = 5.0f;
			}
			else {
				m_chp = 0;
				m_shadow.SetActive(false);
				set_anim(PlayerState.State_Down,"Herodie");
				m_bloodtimer = 1.0f;
				m_bloodscreen.gameObject.SetActive(true);
				m_bloodscreen.alpha = 0.6f;
				m_runs.SendMessage("play_wave",26,SendMessageOptions.DontRequireReceiver); // 사망 목소리, dragon power end 사운드
				if (m_dragonpower != null) {
					m_timer_dragonpower = 0.0f;
					DestroyImmediate(m_dragonpower);
					m_dragonpower = null;
				}
				return;
			}
		}
		else {
			m_anims.SetMeshColor(new Color(1,0.2f,0.2f,1.0f));
			m_damagetimer = 0.1f;
		}

		// Uses integer division of max HP. Below a third, the overlay shows at 0.6 for one second
		// and then fades in update_timer.
		if (m_chp < (m_mhp/3))	{
			m_bloodtimer = 1.0f;
			m_bloodscreen.gameObject.SetActive(true);
			m_bloodscreen.alpha = 0.6f;
		}
		
		m_sliderHP.sliderValue = (float)m_chp / (float)m_mhp;
		m_runs.SendMessage("set_damage",p,SendMessageOptions.DontRequireReceiver); // 화면 피격효과
	}

	/// <summary>
	/// Multiplier = (pointbase + (level−1) × 20) / 100, truncated to int. With pointbase 200 at
	/// level 3 that is 240%, so attack 50 becomes 120.
	/// </summary>
	int get_increase_dragonpower(int pointbase,int baseatk) {
		int rdatk = baseatk;
		rdatk = (int)((float)rdatk * (((float)pointbase + (float)(define._skillLv[5]-1)*20)/100.0f)); // 드래곤 파워는 추가 공격력 20%!
		return rdatk;
	}

	int get_currentatk(int skill) {
		int dragonatk = WeaponData.get_atk(skill);
		// The boost applies from the first update_timer tick after the effect spawns until it
		// expires or the hero dies.
		if (m_timer_dragonpower > 0) { // DradonPower!
			dragonatk = get_increase_dragonpower(200,dragonatk);	// 200% of current
		}
		return dragonatk;
	}

	/// <summary>
	/// Picks the nearest living mob ahead, with x distance strictly between 0 and m_range. It then
	/// hits up to three living mobs within 30 units of that target on x, target included. Only the
	/// nearest mob gets the blow flag.
	/// </summary>
	void StartAttack() {
		m_runs.SendMessage("play_wave",10,SendMessageOptions.DontRequireReceiver); // normal stroke 사운드
		int currentatk = get_currentatk(0);
		float rdlen = m_range;
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Mob");
		if (objs.Length > 0) {
			float mindist = 100000.0f;
			GameObject nearobj = null;
			foreach (GameObject mob in objs) {
				GSoldier gs = mob.GetComponent<GSoldier>();
				float mydist = mob.transform.position.x - this.transform.position.x;
				if (mydist > 0 && mydist < rdlen && mydist < mindist && gs.m_chp > 0) {
					mindist = mydist;
					nearobj = mob;
				}
			}
			if (nearobj != null) {
				int attacknum = 0;
				foreach (GameObject mob in objs) {
					float mydist = mob.transform.position.x - nearobj.transform.position.x;
					if (Mathf.Abs(mydist) < 30 && mob.GetComponent<GSoldier>().m_chp > 0) {
						Vector3 vt = mob.transform.position;
						GameObject hitobj = GameRuns.find_charobj("prefabs/blood01@2x");
						hitobj.transform.position = new Vector3(vt.x,FindCamY(vt.y+40),-1.0f);
						hitobj.transform.localScale = new Vector3(1.0f*define.rbd,1.0f*define.rbd,1);
						hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
						mob.SendMessage("set_damage",currentatk,SendMessageOptions.DontRequireReceiver);	// 3명까지만 동시 피격되도록한다.
						if (++attacknum >= 3) break;
					}
				}
				if (nearobj != null) {
					nearobj.GetComponent<GSoldier>().m_flag |= EF_BLOW;
				}
			}
		}
		WeaponDB weapon = WeaponData.getDB();
		// Random.Range(0,100) returns 0..99, so values 90..99 give the weapon's extra skill a 10%
		// chance. This runs even when nothing was hit.
		if (weapon.addskl > -1 && Random.Range(0,100) >= 90) {
			runSkill(weapon.addskl); // skillattack...
		}
	}

	void EndDown() {
		set_gameover_inplayer();
	}

	/// <summary>
	/// The sound id is offset by type; type 4 plays 14. Types 1 and 4 hit up to five living mobs
	/// ahead, with type 4 reaching 1.5 × range. Type 2 only starts the hit list used by
	/// update_skill. Types 6 and 7 spawn their effect 120 units ahead.
	/// </summary>
	void runSkill(int type) {
		m_runs.SendMessage("play_wave",11 + (type-1),SendMessageOptions.DontRequireReceiver); // skill stroke 사운드
		if (type == 1 || type == 4) {	// SkillType(Slash || DragonPower)
			int attacknum = 0;
			int currentatk = get_currentatk(type);
			GameObject[] objs = GameObject.FindGameObjectsWithTag("Mob");
			if (objs.Length > 0) {
				int rdlen = (int)m_range;
				if (type == 4)
					rdlen = (int)(rdlen*1.5f);
				foreach (GameObject mob in objs) {
					GSoldier gs = mob.GetComponent<GSoldier>();
					float mydist = mob.transform.position.x - this.transform.position.x;
					if (mydist > 0 && mydist < rdlen && gs.m_chp > 0) {
						mob.SendMessage("set_damage",currentatk,SendMessageOptions.DontRequireReceiver);
						gs.addFlag(EF_BLOW);
						Vector3 vt = mob.transform.position;
						GameObject hitobj = GameRuns.find_charobj("prefabs/blood01@2x");
						hitobj.transform.position = new Vector3(vt.x,FindCamY(vt.y+40),-1.0f);
						hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
						hitobj.transform.localScale = new Vector3(1.0f*define.rbd,1.0f*define.rbd,1);
                        if (++attacknum >= 5) break;
					}
				}
			}
		}
		else if (type == 2) {	// SkillType(Throw Sword);
			m_throwhits = new List<int>();
		}
		else if (type == 6) {	// SkillType(Thunder)
			GameObject go = GameRuns.find_charobj("prefabs/skillThunder@2x");
			go.transform.position = new Vector3(this.transform.position.x+120,this.transform.position.y,this.transform.position.z);
			go.transform.localScale = new Vector3(1*define.rbd,1*define.rbd,1);
			go.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
		}
		else if (type == 7) {	// SkillType(Meteo)
			GameObject go = GameRuns.find_charobj("prefabs/skillMeteo@2x");
			go.transform.position = new Vector3(this.transform.position.x+120,this.transform.position.y,this.transform.position.z);
			go.transform.localScale = new Vector3(1*define.rbd,1*define.rbd,1);
			go.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Clears any previous throw list first. Thunder and meteor share the StartSkill3 trigger, so
	/// the current state decides which one runs.
	/// </summary>
	void StartSkill(int type) {
		m_throwhits = null;
		if (type == 1 || type == 4 || type == 2) {
			runSkill(type);
		}
		else if (type == 6) {
			if (m_state == PlayerState.State_Thunder) {
				runSkill(6);
			}
			else if (m_state == PlayerState.State_Meteo ) {
				runSkill(7);
			}
		}
	}

	/// <summary>
	/// Hits every living mob ahead within 1.8 × range, with no count limit; range 110 gives 198.
	/// </summary>
	void DamageSkillThunder() {
		int currentatk = get_currentatk(6);
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Mob");
		if (objs.Length > 0) {
			int rdlen = (int)(m_range*1.8f);
			foreach (GameObject mob in objs) {
				GSoldier gs = mob.GetComponent<GSoldier>();
				float mydist = mob.transform.position.x - this.transform.position.x;
				if (mydist > 0 && mydist < rdlen && gs.m_chp > 0) {
					mob.SendMessage("set_damage",currentatk,SendMessageOptions.DontRequireReceiver);
					gs.addFlag(EF_BLOW);
					Vector3 vt = mob.transform.position;
					GameObject hitobj = GameRuns.find_charobj("prefabs/blood01@2x");
					hitobj.transform.position = new Vector3(vt.x,FindCamY(vt.y+40),-1.0f);
					hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
					hitobj.transform.localScale = new Vector3(1.0f*define.rbd,1.0f*define.rbd,1);
				}
			}
		}
	}

	/// <summary>
	/// Same as the thunder damage, but the reach is 2 × range, so 220 at range 110.
	/// </summary>
	void DamageSkillMeteo() {
		int currentatk = get_currentatk(7);
		GameObject[] objs = GameObject.FindGameObjectsWithTag("Mob");
		if (objs.Length > 0) {
			int rdlen = (int)(m_range*2.0f);
			foreach (GameObject mob in objs) {
				GSoldier gs = mob.GetComponent<GSoldier>();
				float mydist = mob.transform.position.x - this.transform.position.x;
				if (mydist > 0 && mydist < rdlen && gs.m_chp > 0) {
					mob.SendMessage("set_damage",currentatk,SendMessageOptions.DontRequireReceiver);
					gs.addFlag(EF_BLOW);
					Vector3 vt = mob.transform.position;
					GameObject hitobj = GameRuns.find_charobj("prefabs/blood01@2x");
					hitobj.transform.position = new Vector3(vt.x,FindCamY(vt.y+40),-1.0f);
					hitobj.SendMessage("initialize",false,SendMessageOptions.DontRequireReceiver);
					hitobj.transform.localScale = new Vector3(1.0f*define.rbd,1.0f*define.rbd,1);
				}
			}
		}
	}

	/// <summary>
	/// Returns to idle only while alive, so it never overrides the death clip. Clearing the throw
	/// list also stops update_skill hits.
	/// </summary>
	void EndAttack() {
		if (m_chp > 0)
			set_anim(PlayerState.State_Idle,"Heroidle");
		m_throwhits = null;
	}

	/// <summary>
	/// Animation tags StartSkill0..3 map to skill ids 1, 2, 4 and 6.
	/// </summary>
	public void UserTrigger(UserTriggerEvent evt) {
		if (evt.tag == "StartAttack") {
			StartAttack();
		}
		else if (evt.tag == "EndAttack") {
			EndAttack();
		}
		else if (evt.tag == "EndDown") {
			EndDown();
		}
		else if (evt.tag == "StartSkill0") {
			StartSkill(1);
		}
		else if (evt.tag == "StartSkill1") {
			StartSkill(2);
		}
		else if (evt.tag == "StartSkill2") {
			StartSkill(4);
		}
		else if (evt.tag == "StartSkill3") {
			StartSkill(6);
		}
		else if (evt.tag == "EndSkill") {
			EndAttack();
		}
	}
	
	/// <summary>
	/// Forces the hero to face right and stops movement. Resetting the cooldown hides the button
	/// until update_timer shows it again after 2 s.
	/// </summary>
	void onClickAttack() {
		if (m_state >= PlayerState.State_Attack || m_chp <= 0)
			return; // 공격, 다운 상태 등이면 조작 불가능으로 처리한다.

		m_direction.x = 1.0f;
		set_scale(-m_direction.x*Mathf.Abs(transform.localScale.x),transform.localScale.y);
		m_isMoveKey = 0; // 조작키 모두 초기화
		m_moveaccel = 0; // 이동 중지...
		
		set_anim(PlayerState.State_Attack,"Heroattack"); // player 가 해야할 일.
		
		m_timer_att = 0.0f;	// 공격 쿨타임
		NGUITools.SetActive(m_butAttack.gameObject, false);
	}	
	
	/// <summary>
	/// The slot index comes from the button name. The skill id then selects both the state and the
	/// clip, e.g. id 6 gives State_Thunder and id 7 gives State_Meteo, both using "Heroskill3".
	/// </summary>
	void onClickSkill(string type) {
		if (m_state >= PlayerState.State_Attack || m_chp <= 0)
			return; // 공격, 다운 상태 등이면 조작 불가능으로 처리한다.

		m_direction.x = 1.0f;
		set_scale(-m_direction.x*Mathf.Abs(transform.localScale.x),transform.localScale.y);
		m_isMoveKey = 0; // 조작키 모두 초기화
		m_moveaccel = 0; // 이동 중지...

		int skillnr = define.Instance.GetIndexFromString(type,"butSkill");
		int redefskill = define._selected_skill[skillnr]-1;
		m_timer_skill[skillnr] = 0.0f;
		m_butSkill[skillnr].gameObject.SetActive(false);
		
		string[] skillAnimNames = {"Heroskill0","Heroskill1","Heroidle","Heroskill2","Heroidle","Heroskill3","Heroskill3"};
		set_anim(PlayerState.State_Slash + redefskill, skillAnimNames[redefskill]);

		// Dragon power (id 5) returns to idle right away; the spawned effect carries the skill.
		if (m_state == PlayerState.State_DragonPower) {	// 드래곤 파워 스킬이면
			m_runs.SendMessage("play_wave",16,SendMessageOptions.DontRequireReceiver); // skill dragonpower 사운드
			set_anim(PlayerState.State_Idle,"Heroidle");
			m_dragonpower = (GameObject)Instantiate(Resources.Load("prefabs/skillDragonPower@2x"));
			m_dragonpower.transform.position = new Vector3(this.transform.position.x,this.transform.position.y,-1);
			m_dragonpower.transform.localScale = new Vector3(1*define.rbd,1*define.rbd,1);
		}
		else if(m_state == PlayerState.State_ThrowSword) {	// 소드 무공스킬이면
			// Preloading 0.1 lets the first hit check run on the first update_skill frame after
			// the throw list exists.
			m_throwtimer = 0.1f;
		}
		else if(m_state == PlayerState.State_Food) {	// its idle clip sends no EndSkill
			set_anim(PlayerState.State_Idle,"Heroidle");
		}
	}
	
	/// <summary>
	/// Type 1 moves left; any other value moves right.
	/// </summary>
	void onClickMove(int type) {
		if (m_state >= PlayerState.State_Attack || m_chp <= 0)
			return; // 공격, 다운 상태 등이면 조작 불가능으로 처리한다.
		m_moveaccel = 1.0f;
		m_direction.x = type == 1 ? -1.0f : 1.0f;
		set_scale(-m_direction.x*Mathf.Abs(transform.localScale.x),transform.localScale.y);
		set_anim(PlayerState.State_Move,"Heromove");
	}
	
	/// <summary>
	/// "butAttack" must match exactly, while any name containing "butSkill" is treated as a skill
	/// button.
	/// </summary>
	void OnClickButtonUp(string type){
		if (type == "butAttack") {
			onClickAttack();
		}
		else if (type.Contains("butSkill")) {
			onClickSkill(type);
		}
	}
	
	void OnClickButtonDown(string type){
	}
	
	void OnActivate(UICheckbox check) {
	}

	/// <summary>
	/// Adds 600 until the value reaches at least 3040; for example, 100 becomes 3100 after five
	/// steps. A value already at or above 3040 is returned unchanged.
	/// </summary>
	public static float FindCamY(float ny) { // player 와 camera 의 depth 차이에 의해 위치를 조정한다.
		float rt = ny;	// camera depth를 보고 조정한다...
		while (rt < 3040) rt += 600;	// 3040은 전체 레벨 디자인별 높이가 다르면 조정해야할 부분이다.
		return rt;
	}
}

/*
 * Drives one battlefield unit, either an enemy or an allied army soldier, as a small state
 * machine. A caller picks the side with create_enemy or create_army, which places the unit and
 * resets it through initialize. Update runs the idle timers, movement and death fade, and from
 * time to time calls check_attack to pick heal or attack targets for the unit's style and request
 * the next animation. Animation changes are only requested through set_anim and take effect in
 * OnGUI. The animation events StartAttack, EndAttack, EndDamage and EndDown apply hits and return
 * the unit to idle. Incoming damage is queued by set_damage and applied on the next Update by
 * calc_hppoint.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EasyMotion2D;

public class GSoldier : GObject
{
	public	enum BKind : int
	{
		Enemy = 0,
		Army,
	}

	/// <summary>
	/// Order matters: check_attack, calc_hppoint and set_damage compare states with &gt;=, so
	/// Damage, Died and Victory must stay after the active states.
	/// </summary>
	private	enum BState : int
	{
		None = 0,
		Idle,
		Move,
		Attack,
		Damage,
		Died,
		Victory,
	}
	public const float MOVESPEED = 50.0f;
	public const float RANGE = 60.0f;

	public	BKind		m_type;

	/// <summary>
	/// State whose animation is currently playing; it only catches up with m_changestate inside
	/// OnGUI.
	/// </summary>
	private	BState		m_state = BState.Idle;
	/// <summary>
	/// Requested state, written by set_anim together with m_aniname.
	/// </summary>
	private	BState		m_changestate;
	private	string		m_aniname;

	private	float		m_timer_idle = 0f;
	private	float		m_killtimer = 0f;
	private	float		m_timer_move = 0f;
	private	float		m_timer_down = 0f;
	private	float		m_timer_bossmove = 0f;

	private	GPlayer 	m_player;
	/// <summary>
	/// Targets chosen by the last check_attack and used later by StartAttack when the attack
	/// animation fires its event.
	/// </summary>
	private List<GObject>	m_hits = new List<GObject>();

	public	int			m_style = 0;
	public	int			m_atktype = 0;
	public	int			m_ishero = 0;

	/// <summary>
	/// Shared by every soldier: while false, Update does nothing for any of them.
	/// </summary>
	public	static bool	m_enabled = true;

	/// <summary>
	/// Shared switch for whether killed enemies spawn drop items.
	/// </summary>
	public	static bool	m_drapitem = true;

	void Awake ()
	{
		// Caches components and the game-state object that receives sound and death messages, and
		// saves the sprite's starting RGB so the red damage tint can be undone.
		m_spriterender = GetComponent<SpriteRenderer>();
		m_anim = GetComponent<SpriteAnimation>();
		m_runs  = GameObject.FindWithTag("GameState");

		m_player = GameObject.Find ("Player").GetComponent<GPlayer>();

		m_origincolor[0]	= m_spriterender.color.r;
		m_origincolor[1]	= m_spriterender.color.g;
		m_origincolor[2]	= m_spriterender.color.b;
	}

	// Use this for initialization
	void Start ()
	{
		// set_animationkind builds the animation name from m_type and m_kind, so those decide
		// which move animation is requested.
		set_animationkind(BState.Move, "move");
	}

	// Called when deleted.
	void OnDestroy()
	{
		// The shadow is a separate scene object, so it is removed here together with the soldier.
		if (m_shadow != null) {
			DestroyImmediate(m_shadow.gameObject);
			m_shadow = null;
		}
		m_origincolor = null;
	}

	/// アニメを変更.
	private void set_anim(BState state, string anim)
	{
		// A request for the state that is already pending is dropped, even if its animation name
		// differs; OnGUI plays m_aniname once m_state differs from m_changestate.
		if (state == m_changestate) {
			return;
		}
		m_changestate = state;
		m_aniname = anim;
	}

	/// キャラ初期化
	public void initialize()
	{
		// The shadow is instantiated only on the first call; later calls move the existing one to
		// the soldier and reactivate it.
		if (m_shadow == null) {
			m_shadow = (GameObject)Instantiate(Resources.Load("prefabs/shadow")
			                                        , transform.position, Quaternion.identity);
			m_shadowrender = m_shadow.GetComponent<SpriteRenderer>();
			float shadow_scale = 0.6f;
			if (m_type == BKind.Enemy) {
				// These enemy kinds get a full-size shadow instead of the 0.6 scale.
				if (m_kind == 5 || m_kind == 12 || m_kind == 18 || m_kind == 24 || m_kind == 30) {
					shadow_scale = 1.0f;
				}
			}
			m_shadow.transform.localScale = new Vector3(shadow_scale, shadow_scale, shadow_scale);
		}
		else {
			Vector3 pos = m_shadow.transform.position;
			pos.Set(transform.position.x, transform.position.y, transform.position.z);
			m_shadow.SetActive(true);
			m_shadow.transform.position = pos;
		}

		if (m_spriterender != null) {
			m_spriterender.color.a = 1.0f;
			m_shadowrender.color.a = 1.0f;
		}

		// Life and the idle, kill, move and down timers are reset here; m_timer_bossmove is left
		// as it is.
		m_life		=  0;
		m_timer_idle	= m_killtimer	= m_timer_move	= m_timer_down = 0f;
	}

	/// キャラクター生成
	/// --------------------------
	/// : int kind
	/// : int idx
	/// : Vector2 pos
	/// --------------------------
	public void create_enemy(int kind, int idx, Vector2 pos)
	{
		m_kind = kind;	m_idnr = idx;
		m_type = BKind.Enemy;

		// The z depth is 207 for spawn heights above 1960 and 204 otherwise, and Update later
		// turns z into the sprite's draw depth.
		transform.position = new Vector3(pos.x, pos.y, pos.y > 1960 ? 207 : 204);
		transform.localScale = new Vector3(define.rbd, define.rbd, 1.0f);
		initialize();

		// Enemies walk toward negative x; armies use +1 and a mirrored x scale.
		m_velocity.x = -1.0f;	m_velocity.y = 0.0f;

		if (m_anim != null) {
			set_anim(BState.Idle, string.Format("M{0:00}idle", m_kind));
		}
	}
	
	public void create_army(int kind, int idx, Vector2 pos)
	{
		m_kind = kind;	m_idnr = idx;
		m_type = BKind.Army;
		
		transform.position = new Vector3(pos.x, pos.y, pos.y > 1975 ? 207 : 204);
		transform.localScale = new Vector3(-define.rbd, define.rbd, 1.0f);
		initialize();

		m_velocity.x = 1.0f;	m_velocity.y = 0.0f;

		if (m_anim != null) {
			set_anim(BState.Idle, string.Format("A{0:00}idle", m_kind));
		}

		// An army spawn plays sound index 4 through the game-state object, and a missing receiver
		// is allowed.
		m_runs.SendMessage("play_wave", 4, SendMessageOptions.DontRequireReceiver);
	}

	private bool attack_direction(float to)
	{
		// True when a target at signed x distance "to" is in front of the unit: ahead at positive
		// "to" for armies, at negative "to" for enemies. A distance of exactly zero counts as not
		// in front.
		if (m_type == BKind.Army && to > 0f) {
			return true;
		}
		if (m_type == BKind.Enemy && to < 0f) {
			return true;
		}
		return false;
	}

	void set_animationkind(BState state, string token)
	{
		if (m_type == BKind.Army) {
			// Example: an army of kind 3 with token "idle" requests "A03idle", and an enemy of the
			// same kind requests "M03idle".
			set_anim(state, string.Format("A{0:00}", m_kind)+token);
		}
		else {
			set_anim(state, string.Format("M{0:00}", m_kind)+token);
		}
	}

	void set_attack_animation()
	{
		MobDB data = m_type == BKind.Army ? ArmyData.arrays[m_kind] : MobData.arrays[m_kind];
		// percent runs from 0 to 99. The skill animation is used when the kind's own critical is
		// positive and percent is below it plus the global bonus. With critical 10 and a bonus of
		// 5 the chance is 15 percent. A kind with critical 0 never uses its skill, whatever the
		// bonus.
		int percent = UnityEngine.Random.Range(0, 100);
		int increasecritical = GameRuns.m_increasecritical + data.critical;
		if (data.critical > 0 && percent < increasecritical) {
			set_animationkind(BState.Attack, "skill");
		}
		else {
			set_animationkind(BState.Attack, "attack");
		}
	}

	void check_attack()
	{
		// No new choice is made while a damage or death state is pending, when the unit is dead,
		// or once the game has reached the failed state or a later one.
		if (m_changestate >= BState.Damage
		|| m_chp <= 0 || GameRuns.m_state >= GameRuns.GameState.BFailed) {
			return;
		}
		m_hits.Clear();

		// tagname is the unit's own side, used by healers; opptagn is the opposing side, used by
		// attackers.
		string tagname = m_type == BKind.Enemy ? "Mob" : "Army";
		string opptagn = m_type == BKind.Enemy ? "Army" : "Mob";
		Vector3 pos = transform.position;

		// 味方を攻撃
		if (m_style == (int)MobDB.MKind.SingleHeal) {
			// The first pass finds the farthest living ally in front, and that distance decides
			// whether the healer advances.
			float	max_to_val = 0.0f;
			GObject	max_to_obj = null;
			GameObject[] mobs = GameObject.FindGameObjectsWithTag(tagname);
			foreach (GameObject mob in mobs) {
				float to = mob.transform.position.x - pos.x;
				if (attack_direction(to) && Mathf.Abs(to) > max_to_val) {
					GObject marmy = mob.GetComponent<GObject>();
					if (marmy.m_chp > 0) {
						max_to_val = Mathf.Abs(to);
						max_to_obj = marmy;
					}
				}
			}
			if (max_to_obj != null) {
				// Within range, the heal goes to the living ally within range, on either side,
				// with the lowest current-to-max HP ratio, starting from the farthest one. The
				// distance test has no direction check, so the healer itself can be chosen.
				if (max_to_val <= m_range) {
					GObject minhp = max_to_obj;
					foreach (GameObject mob in mobs) {
						float to = mob.transform.position.x - pos.x;
						if (Mathf.Abs(to) < m_range) {
							GObject marmy = mob.GetComponent<GObject>();
							if (marmy.m_chp > 0
							    &&((float)marmy.m_chp / (float)marmy.m_mhp) < ((float)minhp.m_chp / (float)minhp.m_mhp)) {
								minhp = marmy;
							}
						}
					}
					m_hits.Add (minhp);
					if (m_hits.Count > 0) {
						set_attack_animation();
						return;
					}
				}
				else {
					// The farthest ally ahead is out of range, so the healer walks forward.
					set_animationkind(BState.Move, "move");
					return;
				}
			}
			else {
				// No living ally is ahead, so the healer stands.
				set_animationkind(BState.Idle, "idle");
				return;
			}
		}
		// プレイヤー攻撃
		else if (m_style == (int)MobDB.MKind.MultiHeal) {
			// The multi-healer only acts when the player object is ahead within range. Then every
			// object tagged with its own side becomes a target, whatever its HP; StartAttack skips
			// the dead ones later.
			float to = m_player.transform.position.x - pos.x;
			if (to > 0 && Mathf.Abs(to) < m_range) {
				GameObject[] mobs = GameObject.FindGameObjectsWithTag(tagname);
				foreach (GameObject mob in mobs) {
					GObject marmy = mob.GetComponent<GObject>();
					m_hits.Add (marmy);
				}
			}
			if (m_hits.Count > 0) {
				set_attack_animation();
				return;
			}
			else if (to < 0) {
				set_animationkind(BState.Idle, "idle");
				return;
			}
		}
		// クリスタル
		else if (m_style == (int)MobDB.MKind.NoneAttack) {
			// Only the first object returned by the tag search is examined, because both branches
			// return: if it is in front and beyond range the unit moves, otherwise it idles with
			// its timer reset.
			GameObject[] mobs = GameObject.FindGameObjectsWithTag(tagname);
			foreach (GameObject mob in mobs) {
				float to = mob.transform.position.x - transform.position.x;
				if (attack_direction(to) && Mathf.Abs(to) > m_range) {
					if (m_state != BState.Move) {
						set_animationkind(BState.Move, "move");
					}
					return;
				}
				else {
					m_timer_idle = 0f;
					set_animationkind(BState.Idle, "idle");
					return;
				}
			}
		}
		else {
			int cnt = 0;
			if (m_style == (int)MobDB.MKind.SplashAttack || m_style == (int)MobDB.MKind.SingleAttack) {
				// Looks for the nearest living opponent in front within range; the 100000 start
				// value lets any qualifying distance replace it.
				float	nearest_value = 100000f;
				GameObject	obj = null;
				GameObject[] mobs = GameObject.FindGameObjectsWithTag(opptagn);
				// 近くのキャラを探す.
				foreach (GameObject mob in mobs) {
					GObject marmy = mob.GetComponent<GObject>();
					float fvalue = mob.transform.position.x - pos.x;
					float walk = Mathf.Abs(fvalue);
					if (marmy.m_chp > 0 && attack_direction(fvalue) && walk <= m_range) {
						if (walk < nearest_value) {
							nearest_value = walk;
							obj = mob;
						}
					}
				}
				// キャラをみつけた.
				if (obj != null) {
					// 単体.
					if (m_style == (int)MobDB.MKind.SingleAttack) {
						m_hits.Add(obj.GetComponent<GObject>());
					}
					// 連続.
					else {
						// Splash hits up to three living opponents within 30 x units of the
						// nearest one, on either side of it, in search order; the nearest counts
						// only if it is reached before the cap.
						foreach (GameObject mob in mobs) {
							GObject marmy = mob.GetComponent<GObject>();
							float fvalue = mob.transform.position.x - obj.transform.position.x;
							if (Mathf.Abs (fvalue) <= 30f && marmy.m_chp > 0) {
								m_hits.Add(marmy);
								if (++cnt >= 3) {
									break;
								}
							}
						}
					}
				}
			}
			// 範囲攻撃
			else {
				// Area style takes the first three living opponents in front within range, in
				// search order.
				GameObject[] mobs = GameObject.FindGameObjectsWithTag(opptagn);
				foreach (GameObject mob in mobs) {
					GObject marmy = mob.GetComponent<GObject>();
					float fvalue = mob.transform.position.x - pos.x;
					if (attack_direction(fvalue) && Mathf.Abs(fvalue) <= m_range && marmy.m_chp > 0) {
						m_hits.Add (marmy);
						if (++cnt >= 3) {
							break;
						}
					}
				}
			}
			if (m_hits.Count > 0) {
				set_attack_animation();
				return;
			}
		}
		// Every path that did not return earlier, including one that found no target, goes back to
		// moving.
		set_animationkind(BState.Move, "move");
	}

	/// 画面描画.
	void OnGUI()
	{
		// アニメが変更された場合は行う.
		if (m_state != m_changestate) {
			// The pending animation is played with "@2x" appended to the stored name.
			m_state = m_changestate;
			m_anim.Play(m_aniname + "@2x");
		}
		// After failure the animation still switches, but no HP bar is drawn.
		if (GameRuns.m_state >= GameRuns.GameState.BFailed) {
			return;
		}
		// HPゲージ表示.
		if (m_hpgage_timer > 0f) {
			m_hpgage_timer -= Time.smoothDeltaTime;
			if (m_hpgage_timer <= 0f) {
				m_hpgage_timer = 0f;
			}
			if (m_chp > 0 && GPlayer.m_gameover == 0) {
				Vector3 screenpos = m_player.GetScreenPosition(transform.position);
				float scale  = define.rbd;
				// The 54x6 background strip at texture row 0 is drawn at full width. The fill
				// comes from row 12 for enemies or row 6 for armies and is cut to 54*hp texels, so
				// 30 of 60 HP draws 27 texels. Sizes are divided by define.rbd and multiplied by
				// the screen ratios.
				float hp    = (float)m_chp / (float)m_mhp;
				float posY = (float)define.screenheight - screenpos.y - (84f / scale) * define.ratioy;
				define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp,
				                                         screenpos.x - (27.0f / scale) * define.ratiox, posY,
				                                         (54.0f / scale) * define.ratiox, (6f / scale) * define.ratioy,
				                                         0.0f, 0.0f, 54f, 6f);
				define.Instance.DrawTextureWithTexCoords(GPlayer.m_texhp,
				                                         screenpos.x - (27.0f / scale) * define.ratiox, posY,
				                                         (54.0f / scale) * hp * define.ratiox, (6f / scale) * define.ratioy,
				                                         0.0f, m_type == BKind.Enemy ? 12f : 6f, 54f * hp, 6f);
			}
		}
	}

	/// 定期実行.
	void Update ()
	{
		// Paused or globally disabled units skip damage, movement, timers and the depth update.
		if (GameRuns.m_state == GameRuns.GameState.BPause || !m_enabled) {
			return;
		}
		
		// 被ダメージ取得.
		if (m_hitpoint > 0) {
			calc_hppoint(m_hitpoint);
			m_hitpoint = 0;
		}
		
		// 回復.
		if (m_healpoint > 0) {
			// Healing is clamped to max HP and shows the HP bar.
			m_chp += m_healpoint;
			if (m_chp > m_mhp) {
				m_chp = m_mhp;
			}
			m_hpgage_timer = 2.5f;
			m_healpoint	= 0;
		}
		if (m_state == BState.Idle) {
			// Hero enemies re-check targets each time the idle timer crosses a whole second, but
			// they cancel any move request so they keep standing. Only after 5 seconds is a move
			// allowed. Other units check once per second.
			float	save_idle = m_timer_idle;
			m_timer_idle += Time.smoothDeltaTime;
			// 主人公.
			if (m_ishero > 0 && m_type == BKind.Enemy) {
				if (m_timer_idle >= 5f) {
					m_timer_idle = 0f;
					m_timer_bossmove = 0f;
					check_attack();
				}
				else if ((int)save_idle != (int)m_timer_idle) {
					check_attack();
					if (m_changestate == BState.Move) {
						set_animationkind(BState.Idle, "idle");
					}
				}
				if (m_state == BState.Attack) {
					m_timer_idle = 0f;
					m_timer_bossmove = 0f;
				}
			}
			else if (m_timer_idle >= 1f) {
				m_timer_idle = 0f;
				check_attack();
			}
		}
		else if (m_state == BState.Move) {
			Vector3 pos = transform.position;
			// Example: with a velocity of -1, a speed of 50 and a 0.02 second frame, the unit
			// moves 1 unit left.
			pos.x += m_velocity.x * m_speed * Time.smoothDeltaTime;
			// Walking past x = -200 requests the die animation; the position is still applied this
			// frame.
			if (pos.x < -200) {
				set_animationkind(BState.Died, "die");
			}
			// While the enemy home has HP, x is capped at the scaled landscape width minus
			// MOVESPEED.
			if (GEnemyHome.m_publicchp > 0) {
				if (pos.x > GPlayer.m_landscapewidth * GPlayer.m_landscape_ratio - MOVESPEED) {
					pos.x = GPlayer.m_landscapewidth * GPlayer.m_landscape_ratio - MOVESPEED;
				}
			}
			if (pos.z > 207) {
				pos.z = 207;
			}
			transform.position = pos;
			m_shadow.transform.position = pos;
			m_timer_move += Time.smoothDeltaTime;
			// While moving, the target search runs every 0.3 seconds instead of every frame.
			if (m_timer_move > 0.3f) {
				m_timer_move = 0f;
				check_attack();
			}

			// 主人公.
			if (m_state != BState.Attack && m_ishero > 0 && m_type == BKind.Enemy) {
				// A hero enemy walks for at most 6 seconds, timed with unsmoothed deltaTime, and
				// then returns to idle.
				m_timer_bossmove += Time.deltaTime;
				if (m_timer_bossmove >= 6f) {
					m_timer_bossmove = 0f;
					m_timer_move = 0f;
					set_animationkind(BState.Idle, "idle");
				}
			}
		}
		else if (m_state == BState.Attack) {
		}
		else if (m_state == BState.Damage) {
			Vector3 pos = transform.position;
			// The damage state pushes the unit backward, against its velocity.
			pos.x -= m_velocity.x * m_speed * Time.smoothDeltaTime;
			pos.y -= m_velocity.y * m_speed * Time.smoothDeltaTime;
			if (pos.z > 207) {
				pos.z = 207;
			}
			transform.position = pos;
			m_shadow.transform.position = pos;
		}
		else if (m_state == BState.Died) {
			// There are two phases. m_timer_down, set by EndDown for a unit that survives a
			// knockdown, counts down to getting up. m_killtimer, set by EndDown for a dead unit,
			// counts down the fade and then marks the unit for removal.
			if (m_timer_down > 0f) {
				m_timer_down -= Time.smoothDeltaTime;
				if (m_timer_down <= 0f) {
					m_timer_down = 0f;
					set_animationkind(BState.Idle, "idle");
				}
			}
			else if (m_killtimer > 0f) {
				m_killtimer -= Time.smoothDeltaTime;
				if (m_killtimer <= 0f) {
					m_killtimer = 0f;
					m_life = -1;
					m_runs.SendMessage("die_actor", this, SendMessageOptions.DontRequireReceiver);
				}
				// Lerp clamps t to 0..1, so alpha stays at 2 until the kill timer falls below 1
				// and then drops with it: 0.5 seconds left gives 1.0, 0.25 gives 0.5.
				m_spriterender.color.a = Mathf.Lerp(0.0f, 2.0f, m_killtimer);
			}
		}

		// ダメージ中色を戻す.
		if (m_chp > 0 && m_damagetimer > 0f) {
			m_damagetimer -= Time.smoothDeltaTime;
			if (m_damagetimer <= 0f) {
				m_damagetimer = 0f;
				m_spriterender.color.r = m_origincolor[0];
				m_spriterender.color.g = m_origincolor[1];
				m_spriterender.color.b = m_origincolor[2];
			}
		}
		
		// 静的ソート.
		m_spriterender.depth = (int)transform.position.z;
		m_shadowrender.depth = m_spriterender.depth + 1;
		// At the end of the fade, m_life is -1: the soldier and its shadow are deactivated, not
		// destroyed.
		if (m_life == -1) {
			gameObject.SetActive(false);
			m_shadow.gameObject.SetActive(false);
		}
	}

	/// ヒットポイント更新
	/// -------------------------
	/// : int p
	/// -------------------------
	void calc_hppoint(int p)
	{
		// Ignores damage below 1 and units that are dead or have a Died or Victory request
		// pending.
		if (p < 1 || m_chp <= 0 || m_changestate >= BState.Died) {
			return;
		}
		// The hit sound plays only when no damage tint is running.
		if (m_damagetimer == 0f) {
			m_runs.SendMessage("play_wave", 6, SendMessageOptions.DontRequireReceiver);
		}
		m_damagestandtimer = 0.3f;
		// At most one of the three flags is used per hit, checked in this order. EF_BLOW staggers
		// only when m_blowed is 30 or more. EF_BLOWPER staggers with an m_blowed percent chance,
		// so 40 gives 40 in 100. EF_KNOCKDOWN requests the die animation even if the unit
		// survives, and EndDown later stands a survivor back up.
		if ((m_flag & EF_BLOW) != 0) {
			popFlag(EF_BLOW);
			if (m_blowed >= 30) {
				set_anim(BState.Damage
				         , string.Format(m_type == BKind.Enemy ?  "M{0:00}damage" : "A{0:00}damage", m_kind));
			}
		} else if ((m_flag & EF_BLOWPER) != 0) {
			popFlag(EF_BLOWPER);
			if (UnityEngine.Random.Range(0, 100) < m_blowed) {
				set_anim(BState.Damage
				         , string.Format(m_type == BKind.Enemy ?  "M{0:00}damage" : "A{0:00}damage", m_kind));
			}
		} else if ((m_flag & EF_KNOCKDOWN) != 0) {
			popFlag(EF_KNOCKDOWN);
			set_anim(BState.Died, string.Format(m_type == BKind.Enemy ?  "M{0:00}die" : "A{0:00}die", m_kind));
		}
		m_chp -= p;
		if (m_chp > 0) {
			m_spriterender.color.r = 1.0f;
			m_spriterender.color.g = 0.2f;
			m_spriterender.color.b = 0.2f;
			// The tint lasts 0.1 seconds; Update then restores the saved color.
			m_damagetimer = 0.1f;
		}
		if (m_chp <= 0) {
			set_Die();
			if (m_type == BKind.Enemy) {
				int	drop_count = 1;
				if (m_ishero > 0) {
					// Random.Range with ints excludes the upper bound, so a hero rolls 3 to 5
					// drops and any other enemy rolls 1.
					drop_count = UnityEngine.Random.Range(3, 6);
				}
				for (int i = 0; i < drop_count; ++i) {
					string drop	= string.Empty;
					int drop_item = TableDrop.get_drop();
					if (drop_item == 1) {
						drop = "prefabs/dropitem_gold";
					}
					else if (drop_item == 2) {
						drop = "prefabs/dropitem_meat";
					}
					else if (drop_item == 3) {
						drop = "prefabs/dropitem_jewel";
					}
					if (drop_item == 3) {
						drop	= "prefabs/dropitem_gold";
					}
					else if (drop_item == 1) {
						// While gold is limited, a gold roll is dropped half the time.
						if (GameRuns.m_limitgold && UnityEngine.Random.Range(0, 100) < 50) {
							drop	= string.Empty;
						}
					}
					if (drop.Length > 1 && m_drapitem) {
						// Horizontal scatter from -49 to 49 units around the corpse.
						int add = UnityEngine.Random.Range(0, 50) * (UnityEngine.Random.Range(0, 100) < 50 ? 1 : -1);
						GameObject obj = GameRuns.find_charobj(drop + "@2x");
						if (obj != null) {
							obj.transform.position = new Vector3(transform.position.x + add, GPlayer.FindCamY(transform.position.y), 0);
							obj.transform.localScale = new Vector3(define.rbd, define.rbd, 1);
							obj.SendMessage("initialize", SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			}
		}
	}

	/// ダメージ設定
	/// ------------------------------
	/// : int hitpoint
	/// ------------------------------
	private void set_damage(int hitpoint)
	{
		// すでにやられていたらはねばす.
		if (m_state >= BState.Damage || m_chp <= 0) {
			return;
		}
		if (hitpoint < 1) {
			hitpoint = 1;
		}
		m_hitpoint	= hitpoint;
		m_hpgage_timer = 2.5f;
	}

	/// やられた時
	public void set_Die()
	{
		// The death sound index is a base plus the kind's snd_die: 32 for enemies, 29 for armies.
		if (m_type == BKind.Enemy) {
			m_runs.SendMessage("play_wave"
			                   , 32+MobData.arrays[m_kind].snd_die
			                   , SendMessageOptions.DontRequireReceiver);
		}
		else {
			m_runs.SendMessage("play_wave"
			                   , 29+ArmyData.arrays[m_kind].snd_die
			                   , SendMessageOptions.DontRequireReceiver);
		}
		// HP is forced to 0 so every check that treats 0 or less as dead applies from now on.
		m_chp = 0;
		set_animationkind(BState.Died, "die");
	}

	/// スケール設定
	/// -----------------------------------------
	/// : float x
	/// : float y
	/// -----------------------------------------
	public void set_scale(float x, float y)
	{
		Vector3 scale = transform.localScale;
		scale.Set(x, y, 1.0f);
		transform.localScale = scale;
	}

	/// 攻撃開始.
	void StartAttack(SpriteAnimationEvent evt)
	{
		// Attack types 1 and 3 play sound 25; every other type plays 10.
		int attacksound = 10;
		if (m_atktype == 1 || m_atktype == 3) {
			attacksound = 25;
		}
		m_runs.SendMessage("play_wave", attacksound, SendMessageOptions.DontRequireReceiver);
		
		// クリティカル設定.
		int critical = evt.intParameter;
		// A critical event multiplies attack by 1.5 and truncates, so 15 becomes 22.
		int	hitpoint = this.m_atk;
		if (critical > 0) {
			hitpoint = (int)(hitpoint * 1.5f);
		}

		if (m_style == (int)MobDB.MKind.SingleHeal) {
			foreach (GObject target in m_hits) {
				// Distance is measured in the facing direction, negated for enemies, so a
				// single-heal target must still be in front and within range, or it is skipped.
				float fvalue = (target.transform.position.x - transform.position.x) * (m_type == BKind.Enemy ? -1f : 1f);
				if (fvalue >= 0f && fvalue <= m_range && target.m_chp > 0) {
					target.add_hp(hitpoint);
					GameObject obj = GameRuns.find_charobj("prefabs/healing01@2x");
					obj.transform.position = new Vector3(target.transform.position.x,
					                                     GPlayer.FindCamY(target.transform.position.y),
					                                     -1);
					obj.transform.localScale = new Vector3(define.rbd, define.rbd, 1);
					obj.SendMessage ("initialize", false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// プレイヤーは全員回復.
		else if (m_style == (int)MobDB.MKind.MultiHeal) {
			foreach (GObject target in m_hits) {
				if (target.m_chp > 0) {
					target.add_hp(hitpoint);
					GameObject obj = GameRuns.find_charobj("prefabs/healing01@2x");
					obj.transform.position = new Vector3(target.transform.position.x,
					                                     GPlayer.FindCamY(target.transform.position.y),
					                                     -1);
					obj.transform.localScale = new Vector3(define.rbd, define.rbd, 1);
					obj.SendMessage ("initialize", false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		// 攻撃.
		else {
			foreach (GObject target in m_hits) {
				Vector3 pos = target.transform.position;
				if (m_atktype > 0) {
					// m_atktype indexes this prefab list; this branch needs a value above 0, so
					// the empty first entry is not used here.
					string[] throwname = {
						string.Empty,
						"prefabs/arrow", "prefabs/bomb",
						"prefabs/axe00", "prefabs/axe01", "prefabs/axe02",
						"prefabs/fire00", "prefabs/fire01", "prefabs/fire02",
					};
					GameObject throwobj = GameRuns.find_charobj(throwname[m_atktype] + "@2x");
					throwobj.transform.position = 
						new Vector3(transform.position.x,
						            GPlayer.FindCamY(transform.position.y+40f), 0);
					throwobj.transform.localScale = new Vector3(define.rbd, define.rbd, 1);
					// The projectile receives its target and then its attack value as messages,
					// and GThrow applies the damage on impact.
					throwobj.SendMessage("set_target", target, SendMessageOptions.DontRequireReceiver);
					throwobj.SendMessage("set_atkpoint", hitpoint, SendMessageOptions.DontRequireReceiver);
				}
				// 炎.
				else if (critical == 2) {
					// A critical value of 2 with no projectile type launches a fire projectile
					// instead of a direct hit.
					GameObject throwobj = GameRuns.find_charobj("prefabs/fire00@2x");
					throwobj.transform.position =
						new Vector3(transform.position.x,
						            GPlayer.FindCamY(transform.position.y+40f), 0);
					throwobj.SendMessage("set_target", target, SendMessageOptions.DontRequireReceiver);
					throwobj.SendMessage("set_atkpoint", hitpoint, SendMessageOptions.DontRequireReceiver);
				}
				else {
					// A direct hit goes through the target's set_damage, so its HP changes on the
					// target's next Update.
					target.SendMessage("set_damage", hitpoint, SendMessageOptions.DontRequireReceiver);
					if (m_blowatk > 0) {
						target.addFlag(EF_BLOWPER);
					}
					
					// The blood effect is mirrored by the attacker's side.
					int dir = (m_type == BKind.Army) ? 1 : -1;
					GameObject hitpoint_effect = GameRuns.find_charobj("prefabs/blood01@2x");
					hitpoint_effect.transform.position = 
						new Vector3(pos.x, GPlayer.FindCamY(pos.y+40f), -1);
					hitpoint_effect.transform.localScale = new Vector3(dir * define.rbd, define.rbd, 1);
					hitpoint_effect.SendMessage("initialize", false, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	void StartSkill(SpriteAnimationEvent evt)
	{
	}

	/// 攻撃終了
	/// -------------------------
	/// : SpriteAnimationEvent evt
	/// -------------------------
	void EndAttack(SpriteAnimationEvent evt)
	{
		// The idle timer restarts at 0, so a non-hero checks for targets again about one second
		// later.
		m_timer_idle = 0.0f;
		set_animationkind(BState.Idle, "idle");
	}

	void EndDown(SpriteAnimationEvent evt)
	{
		if (m_chp > 0) {
			// A unit that survives a knockdown lies down for 2 seconds before Update returns it to
			// idle.
			m_timer_down = 2.0f;
		}
		else {
			m_killtimer = 2.0f;
			m_shadowrender.color.a = 0f;
			// メインボス.
			if (m_ishero > 0 && m_type == BKind.Enemy) {
				GPlayer.m_bossclr = null;
			}
			// 角.
			if (m_type == BKind.Army && m_kind == 6) {
				// The death of army kind 6 clears the global critical bonus that
				// set_attack_animation adds.
				GameRuns.m_increasecritical = 0;
			}
			if (m_type == BKind.Enemy && m_ishero > 0) {
				GameRuns.m_iskilledBoss = 1;
				GameObject obj = GameObject.Find("EnemyHomes");
				if (obj != null) {
					// Killing a hero enemy also marks the boss as killed and sends a very large
					// damage value to the EnemyHomes object.
					obj.SendMessage("set_damage", 9000000, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	/// ダメージ終了
	/// ---------------------------
	/// : SpriteAnimationEvent evt
	/// ---------------------------
	void EndDamage(SpriteAnimationEvent evt)
	{
		// Starting at 0.9 means a non-hero checks for targets about 0.1 seconds after it recovers.
		m_timer_idle = 0.9f;
		set_animationkind(BState.Idle, "idle");
	}
}

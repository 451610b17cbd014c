/*
 * Moves one projectile toward a target and applies its damage on arrival. The launcher sends
 * set_target, which records the target's tag, id and aim point, turns the sprite and builds a
 * curve, and set_atkpoint, which stores the damage; each call restarts a 3 second lifetime. Update
 * then flies arrows in a straight line or bombs along a quadratic Bezier arc, and deactivates the
 * object once it hits or its lifetime runs out.
 */
using UnityEngine;

public class GThrow : MonoBehaviour
{
	private	enum MKind : int
	{
		Arrow = 0,
		Bomb,
		Fire,
	}
	private const	float m_movespeed = 700f;

	/// <summary>
	/// On impact the target is found again by tag and this id, so only that object takes the hit
	/// even if it has moved away from the aim point.
	/// </summary>
	private	int			m_targetIdnr;

	// ベクトル.
	private	Vector3		m_target;
	private	Vector3		m_velocity;
	private	string		m_targetTag;
	private	int			m_atk = 0;

	private	float		m_livetimer = 0f;

	private	MKind		m_kind;

	// ベジェ２:始点
	private Vector2		m_position1;
	// ベジェ２:制御点
	private Vector2		m_position2;
	// ベジェ２:終点
	private Vector2		m_position3;
	// ベジェ２:割合(秒)
	private float		m_delta;

	private	GameObject 	m_runs;

	// Use this for initialization
	void Awake ()
	{
		m_runs  = GameObject.FindWithTag("GameState");
	}

	void OnDestroy ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// range is the distance before this frame's step and anotrange the distance after it.
		Vector3 range = m_target - transform.position;
		Vector3	pos = transform.position;
		if (m_kind == MKind.Arrow) {
			pos.x += m_velocity.x * Time.smoothDeltaTime * m_movespeed;
			pos.y += m_velocity.y * Time.smoothDeltaTime * m_movespeed;
			transform.position = pos;

			Vector3 anotrange = m_target - pos;
			// Impact happens within 50 units or when the step moved the arrow farther away, that
			// is, after it overshot. At 700 units per second, a 0.02 second frame moves it 14
			// units.
			if (anotrange.magnitude <= 50f || range.magnitude < anotrange.magnitude) {
				// Zeroing the lifetime makes the check at the end of Update deactivate the arrow
				// this frame, so it hits only once.
				m_livetimer = 0f;
				GameObject[] mobs = GameObject.FindGameObjectsWithTag(m_targetTag);
				foreach (GameObject mob in mobs) {
					GObject gobj = mob.GetComponent<GObject>();
					if (gobj.m_idnr == m_targetIdnr) {
						mob.SendMessage("set_damage", m_atk, SendMessageOptions.DontRequireReceiver);
						GameObject effect = (GameObject)Instantiate(Resources.Load("prefabs/blood01@2x")
						                                              , new Vector3(mob.transform.position.x, GPlayer.FindCamY(mob.transform.position.y+40f), -1)
						                                              , Quaternion.identity);
						effect.transform.localScale = new Vector3(1.0f * define.rbd, 1.0f * define.rbd, 1.0f);
						break;
					}
				}
			}
		}
		// 手榴弾.
		else if (m_kind == MKind.Bomb) {
			// The curve parameter reaches 1 after about 0.77 seconds (1 / 1.3) and is clamped
			// there.
			m_delta += Time.deltaTime * 1.3f;
			if (m_delta >= 1.0f) {
				m_delta = 1.0f;
			}
			Vector2 point = define.Instance.GetBezierCurv2D(m_position1, m_position2, m_position3, m_delta);
			pos.x = point.x;
			pos.y = point.y;
			transform.position = pos;
			
			if (m_delta >= 1.0f) {
				m_livetimer = 0f;
				int cnt = 0;
				GameObject effect = (GameObject)Instantiate(Resources.Load("prefabs/bombef@2x")
				                                              , new Vector3(m_target.x, m_target.y, 0)
				                                              , Quaternion.identity);
				effect.transform.localScale = new Vector3(1.0f * define.rbd, 1.0f * define.rbd, 1.0f);
				
				GameObject[] mobs = GameObject.FindGameObjectsWithTag(m_targetTag);
				foreach (GameObject mob in mobs) {
					// The explosion damages at most three living targets within 50 x units of the
					// landing point, in search order.
					if (cnt >= 3) {
						break;
					}
					float distance = Mathf.Abs (m_target.x - mob.transform.position.x);
					if (distance < 50f && mob.GetComponent<GObject>().m_chp > 0) {
						mob.SendMessage("set_damage", m_atk, SendMessageOptions.DontRequireReceiver);
						cnt++;
					}
				}
				m_runs.SendMessage("play_wave", 22, SendMessageOptions.DontRequireReceiver);
			}
		}
		// The lifetime counts down each frame, and the projectile is deactivated at 0.
		m_livetimer -= Time.smoothDeltaTime;
		if (m_livetimer <= 0f) {
			m_livetimer = 0f;
			gameObject.SetActive(false);
		}
	}

	/// 攻撃力設定.
	private void set_atkpoint(int atk)
	{
		m_atk = atk;
		m_livetimer = 3f;
	}

	/// ターゲット設定
	/// ------------------
	/// : GObject target
	/// ------------------
	void set_target(GObject target)
	{
		m_targetTag	= target.tag;
		m_targetIdnr	= target.m_idnr;
		// The aim point uses the target's x and z but the projectile's own y, so the flight is
		// horizontal. Normalizing the velocity makes arrows move at exactly m_movespeed.
		m_target = new Vector3(target.transform.position.x
		                       , transform.position.y
		                       , target.transform.position.z);
		m_velocity.x = m_target.x - transform.position.x;
		m_velocity.y = m_target.y - transform.position.y;
		m_velocity.z = 0;
		m_velocity.Normalize ();
		float scale			= define.rbd;
		// The sprite is mirrored when flying toward negative x.
		transform.localScale = new Vector3(m_velocity.x > 0.0f ? scale:-scale, scale, scale);
		
		// 回転.
		float angle = Mathf.Rad2Deg * define.Instance.get_angle(transform.position.x, transform.position.y, 
		                                         m_target.x, m_target.y);
		transform.localRotation = Quaternion.AngleAxis(-angle, Vector3.forward);

		// ベジェ設定.
		m_delta = 0f;
		m_position1	= new Vector2 (transform.position.x, transform.position.y);
		// The control point sits midway in x and 100 units above the launch height; the arc ends
		// at the launch height.
		m_position2	= new Vector2 ((transform.position.x + m_target.x) * 0.5f, transform.position.y + 100f);
		m_position3	= new Vector2 (m_target.x, transform.position.y);
		
		m_livetimer = 3f;

		// 種類.
		if (tag == "ThrowArrow") {
			m_kind = MKind.Arrow;
		} else if (tag == "ThrowBomb") {
			m_kind = MKind.Bomb;
		}
	}
}

/*
 * Shakes two cameras by offsetting them from their saved starting positions. initialize stores
 * both cameras, saves their positions, picks pattern 0 or 1 and starts at step 1. updae_timer must
 * then run every frame: it adds the current step's offset, moves one step forward every 0.055
 * seconds, and puts the cameras back at the saved positions once the pattern ends. It returns true
 * from then on.
 */
using UnityEngine;

public class CameraShake
{
	int m_type;

	int m_camshake;
	float m_timer_shake;
	Camera[] m_camera = new Camera[2];
	Vector3[] m_camposition = new Vector3[2];
	float[] fshake0= { -3f, 3f, -2f, 2f, -2f, 2f  };
	float[] fshake1= { -4, -2f, 3f };



	void Start ()
	{
		
	}

	public	bool updae_timer()
	{
		Vector3 vec0 =m_camposition[0];
		Vector3 vec1 =m_camposition[1];
		if(m_type == 0)
		{
			if(m_camshake > 0)
			{
				
				vec0.y +=fshake0[m_camshake-1];
				vec1.y +=fshake0[m_camshake-1];
				vec0.x +=fshake0[m_camshake-1];
				vec1.x +=fshake0[m_camshake-1];
				
				m_timer_shake += Time.deltaTime;
				if(m_timer_shake > 0.055f)
				{
					m_timer_shake = 0f;
					// Pattern 0 has six offsets, so after the sixth step the step goes to 0 and
					// the shake stops.
					if(++m_camshake > 6)
						m_camshake = 0;
				}
			}
		}
		else if(m_type == 1)
		{
			if(m_camshake > 0)
			{
				vec0.y +=fshake1[m_camshake-1];
				vec1.y +=fshake1[m_camshake-1];
				// Pattern 1 moves x by half the y offset, so the -4 step moves y by -4 and x by
				// -2.
				vec0.x +=fshake1[m_camshake-1]/2;
				vec1.x +=fshake1[m_camshake-1]/2;
				
				m_timer_shake += Time.deltaTime;
				if(m_timer_shake > 0.055f)
				{
					m_timer_shake = 0f;
					if(++m_camshake > 3)
						m_camshake = 0;
				}
			}			
		}
		if(m_camshake <= 0)
		{
			vec0 = m_camposition[0];
			vec1 = m_camposition[1];
		}
		m_camera[0].transform.position = vec0;
		m_camera[1].transform.position = vec1;

		return  m_camshake <= 0;
	}

	public	void initialize(Camera cam1,  Camera cam2, int type)
	{
		m_camera[0] = cam1;
		m_camera[1] = cam2;
		m_type = type;
		m_camposition[0] = m_camera[0].transform.position;
		m_camposition[1] = m_camera[1].transform.position;

		m_camshake = 1;
	}

	
}

/*
 * Drives a progress bar by scrubbing a paused sprite animation named "progress". Start plays the
 * animation and sets both speeds to zero so it stays still; Progress then sets its normalized
 * time.
 */
using UnityEngine;
using EasyMotion2D;


public class GProgressBar : MonoBehaviour
{

	public	SpriteAnimation		progressBarAnimation;
	bool m_update;


	public float Progress 
	{
		set
		{
			// Values outside 0..1 are clamped, so 1.3 shows as 1 and -0.2 shows as 0.
			value = Mathf.Clamp01(value);
			progressBarAnimation["progress"].normalizedTime = value;  // We grab the reference to an AnimationState, and change it's normalized time to set the progress.
																	  // Using normalizedTime to set the progress makes it so we don't need to know the length of the animation.
		}
	}

	void Awake()
	{
		progressBarAnimation = GetComponent<SpriteAnimation>();
	}

	void Start()
	{
		ResetToStart();
	
		progressBarAnimation.Play("progress");
		progressBarAnimation["progress"].speed = 0;
		progressBarAnimation["progress"].normalizedSpeed = 0;
	}



	public	void ResetToStart()
	{
		Progress = 0f;
	}

}

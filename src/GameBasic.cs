using UnityEngine;

public abstract class GameBasic : MonoBehaviour
{
	public	abstract void GUIGameEndMode_Destory();

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public	abstract void did_fade_end();
}

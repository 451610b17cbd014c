/*
 * Loads the scene at build index m_to_idx as soon as it starts, after forcing garbage collection
 * and unloading unused assets.
 */
using UnityEngine;

public class GameToLobby : MonoBehaviour {

	public static int m_to_idx = 1;

	// Use this for initialization
	void Awake () {
	}
	
	void OnDestroy() {
	}
	
	// Use this for initialization
	void Start () {
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();
		Resources.UnloadUnusedAssets();
		Application.LoadLevel(m_to_idx);
	}
	
	// Update is called once per frame
	void Update () {
	}
}

// Stand-in for the scene file of build index 3, GameLobby, and the prefabs it loads.
using UnityEngine;

public static class LobbyScene
{
	public static void Register()
	{
	}
}

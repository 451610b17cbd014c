// Stand-in for the scene file of build index 4, GameRuns (the battle), and the prefabs and clip
// events it loads.
using UnityEngine;

public static class BattleScene
{
	public static void Register()
	{
	}
}

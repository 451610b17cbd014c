// Stand-in for the Unity player: starts the game at build index 0 and runs the typed commands
// (one a line, from standard input): load N|Name, wait SECONDS, tap NAME, hold NAME SECONDS,
// key KEYCODE, show [NAME], quit.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		UnityPlayer.Start(0);
		string line;
		while (!UnityPlayer.Quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			UnityPlayer.Execute(line);
		}
		return 0;
	}
}

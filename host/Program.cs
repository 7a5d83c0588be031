using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part. It builds the scene, loads it at the title screen and runs a frame
/// after each typed command, until the input ends or the game quits. The saved preferences are kept in
/// the file named by the first argument (playerprefs.txt by default).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Build(args.Length > 0 ? args[0] : "playerprefs.txt");
		Console.WriteLine("title screen; " + Commands.Help);
		string line;
		while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
		{
			string output = Commands.Run(line);
			if (output.Length > 0) Console.WriteLine(output);
		}
	}
}

// The host's part: the device's arguments, the level builders, the player loop and the input read from standard input.
using System;

public static class Program {
	public static void Main(string[] args) {
		Levels.Configure(args);
		UnityEngine.Host.Start(0);
		UnityEngine.Host.Step();
		string line;
		while(null != (line = Console.ReadLine())) Levels.Command(line);
	}
}

// Starts the game with the settings from the environment and reads typed commands, one a line.
using System;

public static class Program
{
	public static void Main()
	{
		Host.Start(new Settings());
		Console.WriteLine("Ready. Commands: frames N, click OBJECT METHOD [ARGS], set OBJECT VALUE, aim OBJECT, press BUTTON, screen, quit");
		string line;
		while ((line = Console.ReadLine()) != null && Host.Execute(line)) { }
	}
}

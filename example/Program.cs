using System;
using UnityEngine;

/// <summary>
/// Starts the game as a player would: `dotnet run --project example` (the title, then the house).
/// Commands are read from standard input; `help` lists them.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host host = new Host(Console.Out);
		string mode = args.Length > 0 ? args[0] : "game";
		switch(mode)
		{
			case "game":
				host.extraLook = HouseScene.Look;
				Game.Start(host);
				break;
			case "range":
				new Range(host, Console.Out);
				break;
			case "arena":
				new Arena(host, Console.Out);
				break;
			default:
				Console.WriteLine("Unknown mode: " + mode);
				return 1;
		}
		host.Run(Console.In);
		return 0;
	}
}

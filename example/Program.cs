// The example host's start: reads commands from standard input and writes what they show.
using System;

/// <summary>
/// The example host: builds the scenes, loads the menu, and reads commands from standard input,
/// one a line. Start with --touch for a phone's touch input.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		var host = new Host(Array.IndexOf(args, "--touch") >= 0);
		string line;
		while ((line = Console.ReadLine()) != null) {
			string output = host.Run(line);
			if (output.Length > 0) Console.Write(output);
		}
	}
}

// The start: a short program that does Unity's part. It builds the game's scenes, steps the
// frame loop at a fixed rate and feeds the player's input, one command a line, from standard input
// or a file named on the command line.
using System;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
			var host = new GameHost(Console.Out);
			host.Start();
			host.Run(input);
			host.Quit();
			return 0;
		}
	}
}

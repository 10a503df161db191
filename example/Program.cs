// The start: opens the game as the engine does, then plays the commands read from standard input
// until `quit`, the end of the input or Application.Quit.
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		Session session = new Session(args, Console.Out);
		string line;
		while (!session.Quit && (line = Console.ReadLine()) != null)
			session.Execute(line);
		return 0;
	}
}

using System;

/**
 *	Runs the game in the example host, one move a line from standard input
 */
public static class Program
{
	public static void Main()
	{
		CExampleHost pHost = new CExampleHost(Console.Out);
		string sLine;
		while ((sLine = Console.ReadLine()) != null && pHost.Run(sLine))
		{
		}
	}
}

using System;
using System.Runtime.CompilerServices;
using Example;

[assembly: InternalsVisibleTo("Tests")]

// dotnet run --project example -- <scene> [WIDTHxHEIGHT], then one command a line from standard input.
if (args.Length == 0 || !Scenes.All.ContainsKey(args[0])) {
	Console.WriteLine("usage: <scene> [WIDTHxHEIGHT]; scenes: " + string.Join(", ", Scenes.All.Keys));
	return 1;
}
string[] size = args.Length > 1 ? args[1].Split('x') : new[] { "0", "0" };
Scenes.Start(args[0], int.Parse(size[0]), int.Parse(size[1]));
Commands commands = new Commands(Console.Out);
string line;
while ((line = Console.ReadLine()) != null) {
	commands.Run(line);
}
return 0;

using System;

namespace ValviNia.Host
{
	/// <summary>
	/// Starts the game the way the engine would and reads the player's commands from stdin:
	/// dotnet run --project host -- [--data DIR] [--platform NAME] [--room NAME] [SCENE]
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			string data = null, platform = null, room = null, scene = null;
			for (var i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--data":
						data = args[++i];
						break;
					case "--platform":
						platform = args[++i];
						break;
					case "--room":
						room = args[++i];
						break;
					default:
						scene = args[i];
						break;
				}
			}

			var commands = Commands.Start(data, platform, scene, Console.Out, room);
			string line;
			while (!commands.Quit && (line = Console.ReadLine()) != null)
			{
				commands.Execute(line);
			}
			if (!commands.Quit)
			{
				commands.Execute("quit");
			}
			return 0;
		}
	}
}

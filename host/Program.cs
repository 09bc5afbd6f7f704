using System;
using System.IO;

namespace Host
{
	/// <summary>
	/// The start: does Unity's player's part. Options: --prefs FILE, --fb-user NAME, --fb-login fail|cancel,
	/// --fb-friend NAME=SCORE, --offline, --platform NAME, --log,
	/// then an optional file of commands (standard input otherwise).
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var options = new HostOptions();
			string script = null;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--prefs": options.PrefsPath = args[++i]; break;
					case "--fb-user": options.FacebookUser = args[++i]; break;
					case "--platform": options.Platform = args[++i]; break;
					case "--log": options.ShowLog = true; break;
					case "--offline": options.Offline = true; break;
					case "--fb-login": options.FacebookLogin = args[++i]; break;
					case "--fb-friend": options.FacebookFriends.Add(args[++i]); break;
					default: script = args[i]; break;
				}
			}

			var host = new GameHost(options);
			host.Start();
			Console.Write(host.TakeOutput());
			TextReader input = script == null ? Console.In : new StreamReader(script);
			string line;
			while (!host.Quit && (line = input.ReadLine()) != null)
			{
				host.Execute(line);
				Console.Write(host.TakeOutput());
			}
			return 0;
		}
	}
}

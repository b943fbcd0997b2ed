// The start: `dotnet run --project host [--data DIR] [--fresh] [--size W H]`. Reads the player's
// commands from standard input, one a line. PlayerPrefs are kept in DIR/playerprefs.json and the
// game's log in DIR/player.log (DIR defaults to ~/.balloon-game); --fresh starts from empty
// PlayerPrefs; --size sets the phone's screen in pixels (1080 x 1920 unless given).
using System;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".balloon-game");
            int at = Array.IndexOf(args, "--data");
            if (at >= 0 && at + 1 < args.Length) dir = args[at + 1];
            Directory.CreateDirectory(dir);
            var prefs = Path.Combine(dir, "playerprefs.json");
            if (Array.IndexOf(args, "--fresh") >= 0) File.Delete(prefs);
            using var log = new StreamWriter(Path.Combine(dir, "player.log"), append: false);
            Debug.writer = log;

            int size = Array.IndexOf(args, "--size");
            if (size >= 0 && size + 2 < args.Length) Player.Launch(prefs, int.Parse(args[size + 1]), int.Parse(args[size + 2]));
            else Player.Launch(prefs);
            Console.WriteLine("Started. Commands: tap NAME, type NAME TEXT, down X Y, drag X Y, up, wait SECONDS, hit, screen, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var output = Player.Run(line);
                if (output == null) break;
                if (output.Length > 0) Console.WriteLine(output);
            }
            PlayerPrefs.Save();
            foreach (var e in Engine.Exceptions) Console.Error.WriteLine("logged exception: " + e.GetType().Name + ": " + e.Message);
            return 0;
        }
    }
}

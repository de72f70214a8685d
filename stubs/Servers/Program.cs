// Stand-in for the platform server and the game server: `dotnet run --project stubs/Servers -- <script> [<script> ...] [--platform-port N] [--game-port N]`; runs until "quit" or the end of its input; a typed line "send <side> <main> <sub> [payload]" pushes that message.
using System;
using System.Collections.Generic;
using System.IO;

public static class Program
{
    public const int PLATFORM_PORT = 9001;
    public const int GAME_PORT = 9002;

    public static int Main(string[] args)
    {
        List<string> scripts = new List<string>();
        int platformPort = PLATFORM_PORT;
        int gamePort = GAME_PORT;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--platform-port")
                platformPort = int.Parse(args[++i]);
            else if (args[i] == "--game-port")
                gamePort = int.Parse(args[++i]);
            else
                scripts.Add(args[i]);
        }
        if (scripts.Count == 0)
        {
            Console.Error.WriteLine("usage: Servers <script> [<script> ...] [--platform-port N] [--game-port N]");
            return 2;
        }
        using (StandInServer server = new StandInServer(platformPort, gamePort))
        {
            // 各脚本的回复依次加上 (同一条消息的回复按脚本的顺序)
            foreach (string script in scripts)
                server.LoadScript(File.ReadAllText(script), Path.GetDirectoryName(Path.GetFullPath(script)));
            Console.WriteLine("platform server on 127.0.0.1:" + server.PlatformPort + ", game server on 127.0.0.1:" + server.GamePort);
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length == 0)
                    continue;
                try
                {
                    server.Command(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
        }
        return 0;
    }
}

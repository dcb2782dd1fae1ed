// The player: does Unity's part. Starts the promotion stand-in, registers the scenes, loads one (or a component demo) and runs the commands read from standard input.
using System;
using PromoService;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            using (PromoServer promo = PromoServer.Start())
            {
                promo.PointHosts();
                Scenes.RegisterAll();
                if (args.Length >= 2 && args[0] == "demo") ComponentDemo.Load(args[1]);
                else if (args.Length >= 1) Host.LoadScene(args[0]);
                else Host.LoadScene(0);
                string line;
                while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
                    if (!Commands.Run(line)) break;
                PlayerPrefs.Save();
            }
            return 0;
        }
    }
}

// The start: loads the game's scene on the Unity stand-in, then reads the player's commands from standard input and
// prints the page shown after each. The end of input quits the game as Unity would. "--auto-start" ticks the debug
// options' AutoStart box.
using System;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameScene.AutoStart = Array.IndexOf(args, "--auto-start") >= 0;
            GameScene.Load();
            PlayerLoop.Run(1);
            Console.WriteLine(Terminal.Help);
            Console.Write(Terminal.Page());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                if (line.Trim().Length > 0)
                {
                    Console.Write(Terminal.Do(line));
                }
            }
            PlayerLoop.ApplicationQuit();
        }
    }
}

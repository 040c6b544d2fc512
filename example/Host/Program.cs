// The start: loads the game's scene on the Unity stand-in and runs its player loop.
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            GameScene.Load();
            PlayerLoop.Run(1);
            PlayerLoop.ApplicationQuit();
        }
    }
}

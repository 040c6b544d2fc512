// The game's scene, continued: the settings, about, statistics, achievements and leaderboard pages.
using UnityEngine;

namespace Host
{
    public static partial class GameScene
    {
        private static void BuildOptionPages(GameObject canvas)
        {
        }
    }
}

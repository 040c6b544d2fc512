// The game's scene, continued: the main menu, the game page and its views, the pause and game end pages.
using Assets.Scripts.Game.Components;
using Assets.Scripts.Pages;
using UnityEngine;

namespace Host
{
    public static partial class GameScene
    {
        private static void BuildPlayPages(GameObject canvas)
        {
            var gamePage = Add<GamePage>("GamePage", canvas);
            Add<TimerContainerView>("TimerContainerView", gamePage.gameObject);
            Add<PausePage>("PausePage", canvas);
            Add<GameEndPage>("GameEndPage", canvas);
        }
    }
}

/*
 * A pause button: start applies the current theme, and a click pauses the game through the game
 * view model and plays the click sound.
 */
using Assets.Scripts.Services;
using Assets.Scripts.ViewModels;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
	public class PauseView : BaseGameView<GameViewModel>
    {
		public Button Button;

		protected override void Start()
		{
			base.Start();
            ThemeChanged();
        }

		protected override void ThemeChanged(Theme obj)
		{
			base.ThemeChanged(obj);
		}

		public void PauseClicked()
		{
			DataContext.PauseGame();
			AudioService.Instance.Click ();
	    }
	}
}

/*
 * Builds the number pad and keeps it in step with the game view model: start creates the buttons
 * and pushes two settings flags to each number view, and CheckForNumberCompletation hands each
 * view its remaining count.
 */
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game
{
	public class NumbersView : BaseGameView<ViewModels.GameViewModel>
	{
		public GameObject NumberButtonPrefab;
		public GridLayoutGroup NumberButtonContainer;

		private NumberView[] _numbers;

		protected override void Start()
		{
			base.Start();
		    DrawNumbers();

			Binder.Bind<PlayerSettings>(DataContext.Settings, setts =>
			{
				for (var i = 0; i < _numbers.Length; i++)
				{
					_numbers[i].ConfigureSettings(setts.DisableNumberButtonOnComplete, setts.ShowNumberCounter);
				}				
			}, true);
		}

		private void DrawNumbers()
		{
            _numbers = new NumberView[9];
			// Ten buttons are made for values 0 to 9, but 0 and 1 share slot 0, so the array ends
			// up holding only the views for 1 to 9.
			for(var i = 0; i < 10; i++)
			{
				var obj = Instantiate<GameObject>(NumberButtonPrefab, NumberButtonContainer.transform);
			    var row = i - 1 >= 0 ? i - 1 : 0;
				_numbers[row] = obj.GetComponentInChildren<NumberView>();
			    _numbers[row].Initialize(i);
			}

		    // The 0 button, created first, moves to the end of the grid.
		    NumberButtonContainer.transform.GetChild(0).SetAsLastSibling();
            NumberButtonPrefab.SetActive(false);
            NumberButtonContainer.gameObject.SetActive(false);

            ScreenChanged();
		}

        public void Show()
        {
            NumberButtonContainer.gameObject.SetActive(true);
        }

        public void CheckForNumberCompletation()
	    {
	        for (var i = 0; i < _numbers.Length; i++)
	        {
	            _numbers[i].SetRemainingCounter(DataContext.NumberCounters[i]);
	        }
	    }
	}
}

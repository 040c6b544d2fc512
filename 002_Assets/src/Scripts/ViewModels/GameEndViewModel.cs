/*
 * Stores the PageNavigationService passed to its constructor and exposes no other members.
 */
using Assets.Scripts.Services;

namespace Assets.Scripts.ViewModels
{
    public class GameEndViewModel
    {
        private readonly PageNavigationService _pageNavigation;

        public GameEndViewModel(PageNavigationService pageNavigation)
        {
            _pageNavigation = pageNavigation;
        }

        
    }
}

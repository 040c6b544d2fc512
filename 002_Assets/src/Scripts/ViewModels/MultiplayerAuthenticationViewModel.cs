/*
 * Wraps the GameCoopManager given at construction and exposes it read-only through Manager, adding
 * no behavior of its own.
 */
using Assets.BrareNia.ViewModels;
using Assets.Scripts.Managers;

namespace Assets.Scripts.ViewModels
{
    public class MultiplayerAuthenticationViewModel : GameViewModelBase
    {
        private readonly GameCoopManager _manager;

        public MultiplayerAuthenticationViewModel(GameCoopManager manager){
	        _manager = manager;
        }

        public GameCoopManager Manager => _manager;
    }
}

/*
 * Adds the pages assigned in the inspector to PageNavigationService's static Pages collection
 * during Awake; a null array adds nothing.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;

namespace Assets.Scripts.Behaviours
{
    internal class PagesNavigationRegisterBehaviour : IoView
    {
        public PageBase[] InactivePages;

        protected override void Awake()
        {
            base.Awake();
            if (InactivePages != null)
                for (var i = 0; i < InactivePages.Length; i++)
                    PageNavigationService.Pages.Add(InactivePages[i]);
        }
    }
}

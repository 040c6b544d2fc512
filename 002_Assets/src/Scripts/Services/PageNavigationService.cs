/*
 * Shows UI pages by type, looked up in a static Pages list that every instance shares. Navigate
 * finds the page and activates it if it is hidden. It then moves the page to the last sibling so
 * it draws above the other pages, and calls its Appear. The returned YieldInstruction lets a
 * coroutine wait for the transition to finish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Views;
using Assets.Scripts.Pages;
using UnityEngine;

namespace Assets.Scripts.Services
{
    public class PageNavigationService : IoView
    {
        static PageNavigationService()
        {
            Pages = new List<PageBase>();
        }

        public YieldInstruction ShowLevelSelection()
        {
            return Navigate<LevelSelectionPage>();
        }

        public YieldInstruction ShowPausePage()
        {
            return Navigate<PausePage>();
        }

        public YieldInstruction ShowGamePage()
        {
            return Navigate<GamePage>();
        }

        public static List<PageBase> Pages { get; set; }

        /// <summary>
        /// T must have a matching entry in Pages. Otherwise GetPage returns null and
        /// page.gameObject throws.
        /// </summary>
        public YieldInstruction Navigate<T>() where T : PageBase
        {
            var page = GetPage<T>();
            if (!page.gameObject.activeSelf)
                return StartCoroutine(SetActiveAndAppear(page));

            return PlaceAndShow(page);
        }

        static YieldInstruction PlaceAndShow<T>(T page) where T : PageBase
        {
            page.transform.SetAsLastSibling();
            return page.Appear();
        }

        IEnumerator SetActiveAndAppear(PageBase page)
        {
            page.gameObject.SetActive(true);
            // A page that was just activated waits 0.1 seconds before it is placed and animated.
            yield return new WaitForSeconds(0.1f);
            yield return PlaceAndShow(page);
        }

        public T GetPage<T>() where T : PageBase
        {
            // Matches the exact runtime type, so a subclass of T is not returned.
            return Pages.FirstOrDefault(l => l.GetType() == typeof(T)) as T;
        }

        public void HidePausePage()
        {
            GetPage<PausePage>().Disappear();
        }
    }
}

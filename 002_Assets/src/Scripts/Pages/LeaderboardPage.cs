/*
 * Builds one button per leaderboard id from DataContext and labels each one through its
 * StringResourceSetter, using the id as the resource key. Clicking a button opens the game
 * services' own UI for that leaderboard. Parent is then resized the same way as the achievements
 * list.
 */
using Assets.BrareNia.Behaviours;
using Assets.Scripts.Services.GameServices;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class LeaderboardPage : PopupPage<IGameServices>
    {
        public GameObject Parent;
        public GameObject Prefab;

        public VerticalLayoutGroup Layout;

        const int ScrollFooterIncrement = 136;

        protected override void Start()
        {
            base.Start();

            GameObject line = null;
            foreach (var leaderboard in DataContext.Leaderboards)
            {
                // Local copy captured by the click listener below.
                var lead = leaderboard;
                line = Instantiate(Prefab, Parent.transform);
                var view = line.GetComponentInChildren<StringResourceSetter>();
                view.ResourceId = leaderboard;
                // Refreshes the label now, because ResourceId was set after the row was
                // instantiated.
                view.TriggerLanguageChanged();
                line.GetComponent<Button>().onClick.AddListener(() => DataContext.ShowLeaderboardUi(lead));
            }
            // The prefab is a scene template, and hiding it keeps it out of the list.
            Prefab.SetActive(false);

            var rTransform = Parent.GetComponent<RectTransform>();
            // Rows times the last row's height, plus the footer, plus one spacing per row.
            rTransform.sizeDelta = new Vector2(rTransform.sizeDelta.x,
                DataContext.Leaderboards.Count * line.GetComponent<RectTransform>().sizeDelta.y + ScrollFooterIncrement +
                (DataContext.Leaderboards.Count * Layout.spacing));
        }
    }
}

/*
 * Fills a scroll list with one prefab row per achievement, ordered by Id. It then grows Parent's
 * height so that every row fits, plus a footer margin.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Slam.Achievements;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    class AchievementsPage : PopupPage<AchievementController>
    {
        public GameObject Prefab;
        public GameObject Parent;
        public VerticalLayoutGroup Layout;

        const int ScrollFooterIncrement = 136;

        protected override void Start()
        {
            base.Start();
            GameObject line = null;
            foreach (var achievement in DataContext.Achievements.OrderBy(a => a.Id))
            {
                line = Instantiate(Prefab, Parent.transform);
                // Each row's AchievementView receives its own achievement.
                line.GetComponent<Components.AchievementView>().Init(achievement);
            }

            var rTransform = Parent.GetComponent<RectTransform>();
            // The height is the row count times the last row's height, plus the footer, plus one
            // spacing per row. For example, 10 rows of 100 with spacing 20 give 1000 + 136 + 200 =
            // 1336.
            rTransform.sizeDelta = new Vector2(rTransform.sizeDelta.x,
                DataContext.Achievements.Count * line.GetComponent<RectTransform>().sizeDelta.y + ScrollFooterIncrement +
                (DataContext.Achievements.Count * Layout.spacing));
        }
    }
}

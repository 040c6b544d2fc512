/*
 * Displays one achievement: its localized title and description, its icon, and a completed
 * background that tracks the achievement's state.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam.Achievements;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Assets.Scripts.Components
{
    public class AchievementView : IoView
    {
        IAchievement _achievement;
        public Image Image;
        public Text Title;
        public Text Description;
        public GameObject CompletedBg;

        public AchievementView()
        {
            // Marks the view as using localized resources. OnLanguageChanged below rewrites the
            // texts.
            UsesLocalizedResources = true;
        }

        public void Init(IAchievement achievement)
        {
            _achievement = achievement;
            OnLanguageChanged();
            // Each change raised by the achievement shows or hides the completed background
            // according to IsCompleted.
            Binder.Bind(_achievement, _ =>
            {
	            CompletedBg.SetActive(_achievement.IsCompleted);
            }, true);
            SpriteHelpers.LoadAchievement(Image, achievement.Id);
        }

        protected override void OnLanguageChanged()
        {
            // Language changes can arrive before Init, when there is no achievement to display
            // yet.
            if (_achievement == null)
                return;
            Title.text = StringResources.LocalizedAchievementName(_achievement);
            Description.text = StringResources.LocalizedAchievementDesc(_achievement);
            base.OnLanguageChanged();
        }
    }
}

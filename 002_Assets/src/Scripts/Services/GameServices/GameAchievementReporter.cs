/*
 * Shows queued achievement banners one at a time. ReportAchievement only appends to the queue.
 * When no banner is current, Update takes the oldest entry, fills the title and image, and tweens
 * the panel in, holds it for OnScreenTime, and moves it out. _currentAchievement blocks the next
 * banner until the final hide completes.
 */
using System.Collections.Generic;
using Assets.BrareNia.Core;
using Assets.BrareNia.Slam.Milestones;
using Assets.BrareNia.Views;
using Assets.Scripts.Helpers;
using Assets.Scripts.Slam.Achievements;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Services.GameServices
{
	public class GameAchievementReporter : IoView
	{
		public static GameAchievementReporter Instance;

		public Image AchievementImage;
		public Text Title;

		public float AnimationTime = 1;
		public float OnScreenTime = 5;

		private float _originalY;
		private readonly List<IAchievement> _toReportAchievements = new List<IAchievement>();
		private IAchievement _currentAchievement;

		protected override void Start()
		{
			Instance = this;
			base.Start();
			// The on-screen y is captured before the instant Hide, which moves the panel to twice
			// this y.
			_originalY = GetComponent<RectTransform>().position.y;
			Hide(0);
		}

		private Tweener Hide(float time)
		{
			return gameObject.transform.DOMoveY(_originalY*2, time);
		}

		private Tweener Show(float time)
		{
			return gameObject.transform.DOMoveY(_originalY, time);
		}

		public void ReportAchievement(IAchievement ach)
		{
			_toReportAchievements.Add(ach);
		}

		private void Update()
		{
			if (_toReportAchievements.Count == 0 || _currentAchievement != null)
			{
				return;
			}

			_currentAchievement = _toReportAchievements[0];
			_toReportAchievements.RemoveAt(0);

			Title.text = StringResources.LocalizedAchievementName(_currentAchievement);
			SpriteHelpers.LoadAchievement(AchievementImage, _currentAchievement.Id);
			var seq = DOTween.Sequence().Append(Show(AnimationTime)).AppendInterval(OnScreenTime).Append(Hide(AnimationTime));
			// After the sequence's own hide, a second Hide tween runs before the slot is cleared.
			// This delays the next banner by another AnimationTime.
			seq.OnComplete(() =>
			{
				Hide(AnimationTime).OnComplete(() =>
				{
					_currentAchievement = null;
				});
			});
		}
	}
}

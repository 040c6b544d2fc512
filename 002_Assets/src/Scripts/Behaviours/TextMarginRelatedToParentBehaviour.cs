/*
 * Insets this text rectangle from its parent by a fraction of the parent's height, and recomputes
 * whenever the parent's size changes.
 */
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.Serialization;

namespace Assets.Scripts.Behaviours
{
	public class TextMarginRelatedToParentBehaviour : BaseGameView
	{
		public bool IgnoreSides;
		public float TextMarginPercentage = 0.05f;
		RectTransform _rect;
		Vector2 _size;

		protected override void Awake()
		{
			base.Awake();
			// GetComponentInParent also checks the parent itself, so this is normally the parent's
			// own RectTransform.
			_rect = gameObject.transform.parent.GetComponentInParent<RectTransform>();
		}

		protected override void Start()
		{
			base.Start();
			ScreenChanged();
		}

		void Update()
		{
			// Polled every frame. The layout is recomputed only when the cached size differs.
			if (_size != _rect.sizeDelta)
			{
				ScreenChanged();
			}
		}

		protected override void ScreenChanged()
		{
			base.ScreenChanged();
			_size = _rect.sizeDelta;
			// For a parent height of 200 and the default 0.05, the margin is 10. Top and bottom
			// are inset by 10, and the sides are inset by 10 as well unless IgnoreSides is set.
			var margin = _rect.sizeDelta.y * TextMarginPercentage;
			var rect = GetComponent<RectTransform>();
			rect.offsetMax = new Vector2(
				IgnoreSides ? 0 : -margin,
				-margin);
			rect.offsetMin = new Vector2(
				IgnoreSides ? 0 : margin,
				margin);
		}
	}

}

/*
 * Colours stat rows in alternating stripes by sibling index. Even rows use SidePanel and odd rows
 * use MenuActiveAlpha, so the third child, at index 2, gets SidePanel.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Services;

namespace Assets.Scripts.Components
{
	public class StatView : IoView
	{
		public ImageThemeAwareBehaviour ThemeBehaviour;

		protected override void Start()
		{
			base.Start();
			var index = transform.GetSiblingIndex();
			ThemeBehaviour.Value = index % 2 == 0
				? ThemeValue.SidePanel
				: ThemeValue.MenuActiveAlpha;
			ThemeBehaviour.TriggerChange();
		}
	}
}

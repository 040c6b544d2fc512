/*
 * Binds a toggle button to one named property of the player's settings. When that property
 * changes, the disabled image is refreshed and the new value is reported to analytics under
 * PropName.
 */
using Assets.Scripts.Controllers;
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;

namespace Assets.Scripts.Behaviours
{
	public abstract class SettingAwareDinamicBehaviour : SettingsAwareBehaviourBase
	{
		protected abstract string PropName { get; }
		protected PlayerSettings Settings;

		protected override void Start()
		{
			Settings = GetService<PlayerController>().PlayerData.Settings;
			Binder.Bind(Settings, PropName, _ =>
			{
				UpdateProp();
				GetService<Services.AnalyticsService>()
					.ReportPropValue(PropName, GetPropValue());
			});
			// Runs after the binding is set up. The base then hooks the button and shows the
			// initial state.
			base.Start();
		}
	}
}

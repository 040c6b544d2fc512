/*
 * Toggle for the Sfx setting. Each click flips the boolean, and analytics reports it under the
 * name "Sfx".
 */
namespace Assets.Scripts.Behaviours
{
	public class SfxSettingBehaviour : SettingAwareDinamicBehaviour
	{
		public override bool GetPropValue() => Settings.Sfx;
		public override void ToogleProp() => Settings.Sfx = !Settings.Sfx;
		protected override string PropName => "Sfx";
	}

}

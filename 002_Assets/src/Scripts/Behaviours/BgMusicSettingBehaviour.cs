/*
 * Binds the background-music setting to a toggleable setting behaviour by reading and flipping
 * Settings.BackgroundMusic under the name "BackgroundMusic".
 */
namespace Assets.Scripts.Behaviours
{
    public class BgMusicSettingBehaviour : SettingAwareDinamicBehaviour
    {
        public override bool GetPropValue()
        {
            return Settings.BackgroundMusic;
        }

        public override void ToogleProp()
        {
            Settings.BackgroundMusic = !Settings.BackgroundMusic;
        }

        protected override string PropName => "BackgroundMusic";
    }
}

/*
 * Page bound to the multiplayer authentication view model that exposes its buttons and input
 * fields to the editor. Its only logic appends each received message to LogText.
 */
using Assets.Scripts.ViewModels;
using UnityEngine.UI;

namespace Assets.Scripts.Pages
{
    public class AdPage : PageBase<MultiplayerAuthenticationViewModel>
    {
        public Button AuthenticateButton;
        public Button CreateChallengeButton;
        public Button JoinChallengeButton;
        public Button ConnectMultiplayerButton;
        public Button SendObjectButton;
        public Button SendStringButton;
        public Text LogText;
        public Text ChallengCode;
        public InputField code;
        public InputField password;
        public InputField username;

        protected override void Start()
        {
            base.Start();
        }

        #region Callbacks
        public void ReceiveMessage(object message)
        {
            // A message "hi" adds a line break, " Message : hi" and another line break, so the log
            // only grows.
            LogText.text += string.Format("\n Message : {0}\n", message.ToString());
        }
        #endregion
    }
}

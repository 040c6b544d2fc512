/*
 * Bare game page that only hides itself once its base Start has run.
 */
namespace Assets.Scripts.Pages
{
    public class GamePage : PageBase
    {
        protected override void Start()
        {
            base.Start();
            Hide();
        }
    }
}

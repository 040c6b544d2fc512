/*
 * A view whose Start runs only the base IoView start-up.
 */
using Assets.BrareNia.Views;

namespace Assets.Scripts.Behaviours
{
    public class MatchParentWidth : IoView
    {
        protected override void Start()
        {
            base.Start();
        }
    }
}

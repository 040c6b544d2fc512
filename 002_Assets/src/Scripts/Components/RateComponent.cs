/*
 * Pulses the rate button's fill colour between white and transparent, once the app has been opened
 * at least 10 times and the player has not yet clicked rate.
 */
using Assets.BrareNia.Views;
using Assets.Scripts.Controllers;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    class RateComponent : IoView<MetricsController>
    {
        public Image Fill;

        public float Speed = 3;

        protected override void Start()
        {
            base.Start();

            // Below 10 openings, or once the player has rated, the fill is hidden and this
            // component removes itself, which stops the pulse.
            if (DataContext.Metrics.Openings < 10 || GetService<PlayerController>().PlayerData.RateClicked)
            {
                Fill.gameObject.SetActive(false);
                Destroy(this);
            }
        }

        void Update()
        {
            // With Speed 3 at time 0.5, PingPong(1.5, 1) gives 0.5, so the fill is halfway between
            // white and clear.
            float lerp = Mathf.PingPong(Time.time * Speed, 1);
            Fill.color = Color.Lerp(Color.white, Color.clear, lerp);
        }
    }
}

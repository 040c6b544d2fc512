/*
 * Serves ads through the Vungle plugin. Initialization takes the placement table from
 * AdServiceConstants, hooks plugin events, then starts the SDK with the table's keys. Loading and
 * availability checks go to the plugin per placement, and availability checks also write each
 * checked placement's State. Show calls pick a placement by type and play it. When the finished
 * event fires, the stored callback runs and placements are reloaded; when nothing can play,
 * CallbackAction runs at once. Initialization must come first, because until then PlacementStates
 * is null and requests and checks return early or report false.
 */
using System;
using System.Linq;

namespace Assets.Scripts.Ads
{
    public class VungleAdService : AdServiceBase
    {
        public VungleAdService(int priority)
            : base(priority)
        {
            ProviderName = "Vungle";
        }

        public override void InicializeAdService()
        {
            PlacementStates = AdServiceConstants.VunglePlacements;
            var placements = PlacementStates.Keys.ToArray();
            // Handlers are attached before Vungle.init so the initialize event, which sets
            // IsInicialized, is not missed.
            InitializeAdServiceEventsHandlers();
            Vungle.init(AdServiceConstants.VungleAppID, placements);
            base.InicializeAdService();
        }

        public override void RequestAd()
        {
            // Before initialization there is no placement table, so nothing is loaded.
            if (PlacementStates == null)
                return;

            for (var i = 0; i < PlacementStates.Keys.Count; i++)
            {
                var placement = PlacementStates.ElementAt(i).Value;
                // Only placements the plugin does not report as playable are loaded, so repeated
                // calls do not re-request ready ads.
                if (!Vungle.isAdvertAvailable(placement.Id))
                {
                    Vungle.loadAd(placement.Id);
                }

            }
        }

        public override void RequestAd(PlacementType type)
        {
            if (PlacementStates == null)
                return;
            // Same as the parameterless overload but limited to placements of the requested type;
            // a type with no placements loads nothing.
            var placements = PlacementStates.Where(p => p.Value.Type == type).ToList();
            for (var i = 0; i < placements.Count(); i++)
            {
                var placement = placements.ElementAt(i).Value;
                if (!Vungle.isAdvertAvailable(placement.Id))
                {
                    Vungle.loadAd(placement.Id);
                }
            }
        }

        public override bool IsAdAvailable()
        {
            if (PlacementStates == null)
                return false;
            // Any stops at the first playable placement, so only placements up to and including
            // that one get their State refreshed. Later placements keep their previous State.
            return PlacementStates.Any((placement) =>
                                       {
                                           if (Vungle.isAdvertAvailable(placement.Key))
                                           {
                                               placement.Value.State = PlacementAvailable.Available;
                                               return true;
                                           }
                                           placement.Value.State = PlacementAvailable.NotAvailable;
                                           return false;
                                       });
        }

        public override bool IsAdAvailable(PlacementType type)
        {
            if (PlacementStates == null)
                return false;
            // Filtered by type first, so State is refreshed only for placements of that type.
            var placements = PlacementStates.Where(p => p.Value.Type == type).ToList();
            return placements.Any((placement) =>
                                  {
                                      if (Vungle.isAdvertAvailable(placement.Key))
                                      {
                                          placement.Value.State = PlacementAvailable.Available;
                                          return true;
                                      }
                                      placement.Value.State = PlacementAvailable.NotAvailable;
                                      return false;
                                  });
        }

        public override void ShowAd(Action callback)
        {
            // The base call receives the callback. If neither play helper starts an ad,
            // CallbackAction runs right away so the caller is not left waiting.
            base.ShowAd(callback);
            // Non-skippable or rewarded placements are tried first, with skippable ones as the
            // fallback.
            if (!ShowNoSkippable() && !ShowSkippable())
                CallbackAction();
        }

        public override void ShowRewardAd(Action callback)
        {
            base.ShowRewardAd(callback);
            if (!ShowNoSkippable() && !ShowSkippable())
                CallbackAction();
        }

        public override void ShowSkippabledAd(Action callback)
        {
            base.ShowSkippabledAd(callback);
            // Reverses the preference: skippable first, then non-skippable or rewarded.
            if (!ShowSkippable() && !ShowNoSkippable())
                CallbackAction();
        }

        public override void ShowNonSkippableAd(Action callback)
        {
            base.ShowNonSkippableAd(callback);
            if (!ShowNoSkippable() && !ShowSkippable())
                CallbackAction();
        }

        /// <summary>
        /// Shows skippabled ad if he is available
        /// </summary>
        private bool ShowSkippable()
        {
            // Picks the first skippable placement the plugin reports as playable and plays it
            // without extra options. Returns false when none is ready.
            var placement = PlacementStates.Values.FirstOrDefault(placement => Vungle.isAdvertAvailable(placement.Id) && placement.Type == PlacementType.SkippableInterstitial);
            if (placement != null)
            {

                Vungle.playAd(placement.Id);
                return true;
            }
            return false;
        }

        private bool ShowNoSkippable()
        {
            // Matches either non-skippable or rewarded placements, taking the first playable one
            // in PlacementStates enumeration order.
            var placement = PlacementStates.Values.FirstOrDefault(placement => Vungle.isAdvertAvailable(placement.Id) && (placement.Type == PlacementType.NonSkippableInterstitial ||
                                                                                                                          placement.Type == PlacementType.RewardedInterstitial));
            if (placement != null)
            {
                // Localized texts looked up by resource key are passed as play options that set
                // the title, body and button labels of the plugin's alert dialog.
                var options = new System.Collections.Generic.Dictionary<string, object>();
                options["alertTitle"] = Assets.BrareNia.Resources.ResourceManager.GetString("Reward_PopUp_Title");
                options["alertText"] = Assets.BrareNia.Resources.ResourceManager.GetString("Reward_PopUp_Description");
                options["closeText"] = Assets.BrareNia.Resources.ResourceManager.GetString("Reward_PopUp_Close_Button_Description");
                options["continueText"] = Assets.BrareNia.Resources.ResourceManager.GetString("Reward_PopUp_Continue_Button_Description");
                Vungle.playAd(options, placement.Id);
                return true;
            }
            return false;
        }

        private void InitializeAdServiceEventsHandlers()
        {
            Vungle.onAdStartedEvent += placementId => { };

            Vungle.onAdFinishedEvent += (placementId, args) =>
                                        {
                                            // When any ad finishes, the stored callback runs
                                            // first, then RequestAd loads every placement that is
                                            // not playable.
                                            InvokeCallBack();
                                            RequestAd();
                                        };

            Vungle.adPlayableEvent += (placementId, adPlayable) =>
                                      {
                                          // Updates for placement IDs outside the table are
                                          // ignored.
                                          if (PlacementStates.ContainsKey(placementId))
                                              PlacementStates[placementId].State = adPlayable ? PlacementAvailable.Available : PlacementAvailable.NotAvailable;
                                      };

            Vungle.onLogEvent += log => { };

            Vungle.onInitializeEvent += () => { IsInicialized = true; };
        }
    }
}

/*
 * Combines several ad providers behind one IAdService. Setup and ad requests go to every provider,
 * and availability is true when any provider has an ad. Each show call goes to the first provider
 * with an ad ready, in ascending Priority order. Priorities can change at run time: the priority
 * service's change event rewrites each provider's Priority by key. When no provider can show, the
 * caller's callback runs at once so game flow does not wait on a missing ad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BrareNia.Ads;

namespace Assets.Scripts.Ads
{
    public class AdServiceContainer : IAdService
    {
        /// <summary>
        /// Keyed by provider name, and the same keys are matched against the priority service's
        /// updates. The field holds the dictionary passed to the constructor.
        /// </summary>
        private readonly Dictionary<string, AdServiceBase> _providers;
        private readonly AdPriorityService _priorityService;

        public AdServiceContainer(Dictionary<string, AdServiceBase> services, AdPriorityService priorityService)
        {
            _providers = services;
            _priorityService = priorityService;
            // Subscribed here so priority updates reach the providers from construction onward.
            _priorityService.AdPriorityDidChanged += ChangeAdProviderPriority;
        }

        public void InicializeAdService()
        {
            // Priorities are fetched before the providers start, and the first ad request follows
            // once every provider has run its own setup.
            _priorityService.GetAdPriorities();
            for (var i = 0; i < _providers.Count; i++)
            {
                _providers.ElementAt(i).Value.InicializeAdService();
            }
            RequestAd();
        }

        public void RequestAd()
        {
            for (var i = 0; i < _providers.Count(); i++)
            {
                _providers.ElementAt(i).Value.RequestAd();
            }
        }

        public void RequestAd(PlacementType type)
        {
            for (var i = 0; i < _providers.Count(); i++)
            {
                _providers.ElementAt(i).Value.RequestAd(type);
            }
        }

        public bool IsAdAvailable()
        {
            return _providers.Any(p => p.Value.IsAdAvailable());
        }

        public bool IsAdAvailable(PlacementType type)
        {
            return _providers.Any(p => p.Value.IsAdAvailable(type));
        }

        public void ShowAd(Action callback)
        {
            // OrderBy is ascending, so the lowest Priority number is tried first. With priorities
            // {A: 2, B: 1}, B is asked first and A only if B has nothing ready. OrderBy is stable,
            // so equal priorities keep dictionary enumeration order.
            var providers = _providers.OrderBy(p => p.Value.Priority).ToList();
            for (var i = 0; i < providers.Count; i++)
            {
                var provider = providers.ElementAt(i);
                if (provider.Value.IsAdAvailable())
                {
                    provider.Value.ShowAd(callback);
                    return;
                }
            }
            // Reached only when no provider reported an ad, so the callback is invoked directly.
            callback();
        }

        public void ShowRewardAd(Action callback)
        {
            var providers = _providers.OrderBy(p => p.Value.Priority).ToList();
            for (var i = 0; i < providers.Count; i++)
            {
                var provider = providers.ElementAt(i);
                if (provider.Value.IsAdAvailable(PlacementType.RewardedInterstitial))
                {
                    provider.Value.ShowRewardAd(callback);
                    return;
                }
            }
            callback();
        }

        public void ShowSkippabledAd(Action callback)
        {
            var providers = _providers.OrderBy(p => p.Value.Priority).ToList();
            for (var i = 0; i < providers.Count; i++)
            {
                var provider = providers.ElementAt(i);
                if (provider.Value.IsAdAvailable(PlacementType.SkippableInterstitial))
                {
                    provider.Value.ShowSkippabledAd(callback);
                    return;
                }
            }
            callback();
        }

        public void ShowNonSkippableAd(Action callback)
        {
            var providers = _providers.OrderBy(p => p.Value.Priority).ToList();
            for (var i = 0; i < providers.Count; i++)
            {
                var provider = providers.ElementAt(i);
                // Availability here is checked without a placement type, unlike the reward and
                // skippable variants.
                if (provider.Value.IsAdAvailable())
                {
                    provider.Value.ShowNonSkippableAd(callback);
                    return;
                }
            }
            callback();
        }

        private void ChangeAdProviderPriority(Dictionary<string, int> providerPriorities)
        {
            // A null map is ignored, and names with no matching provider are skipped, so updates
            // never add providers.
            if (providerPriorities != null)
                foreach (var priority in providerPriorities)
                {
                    if (_providers.ContainsKey(priority.Key))
                        _providers[priority.Key].Priority = priority.Value;
                }
        }
    }
}

/*
 * Raises OnDeepLinking with DeepLinkingData and keeps a settable LastData value.
 */
using Assets.Scripts.Model;
using System;

namespace Assets.Scripts.Services
{
    public interface IDeepLinkingService
    {
        event Action<DeepLinkingData> OnDeepLinking;
        DeepLinkingData LastData { get; set; }
    }
}

using System;
using System.Collections.Generic;

namespace Assets.Scripts.Ads
{
    /// <summary>
    /// Base para um serviço de ads de um provider específico.
    /// </summary>
    public abstract class AdServiceBase: IAdService
    {
        protected string ProviderName;
        private int ProviderPriority;

        protected Dictionary<string, AdPlacement> PlacementStates;

        protected string AppId;

        protected bool IsInterstitialAdIsLoaded;

        protected bool IsRewaredBasedVideoAdIsLoaded;

        protected Action CallbackAction;

        public abstract void RequestAd();
        public abstract void RequestAd(PlacementType type);
        public abstract bool IsAdAvailable();
        public abstract bool IsAdAvailable(PlacementType type);

        protected AdServiceBase(int priority)
        {
            this.ProviderPriority = priority;
        }

        /// <summary>
        /// Seta ou retorna se o serviço esta inicilizado.
        /// </summary>
        protected bool IsInicialized { get; set; }

        /// <summary>
        ///     Prioridade do serviço de ad. Se um serviço tiver menor prioridade que outro o ad sempre sera pedido para esse serviço primeiro
        /// </summary>
        public int Priority
        {
            get { return ProviderPriority; }
            set { ProviderPriority = value; }
        }

        /// <summary>
        ///     Nome do serviço de Ad(provider)
        /// </summary>
        public string Name
        {
            get { return ProviderName; }
        }
        /// <summary>
        ///     Inicializa um anuncio para exibi-la ao usuário.
        /// </summary>
        public virtual void InicializeAdService()
        {
            RequestAd();
        }
        /// <summary>
        ///    Exibe o anuncio.
        /// </summary>
        public virtual void ShowAd(Action callback)
        {
            ChangeCallBack(callback);
        }

        public virtual void ShowRewardAd(Action callback)
        {
            ChangeCallBack(callback);
        }

        public virtual void ShowSkippabledAd(Action callback)
        {
            ChangeCallBack(callback);
        }

        public virtual void ShowNonSkippableAd(Action callback)
        {
            ChangeCallBack(callback);
        }

        protected void InvokeCallBackAndRequestAdd()
        {
            if (CallbackAction != null)
            {
                CallbackAction();
                
            }
            RequestAd();
        }

        protected void InvokeCallBackAndRequestAdd(PlacementType type)
        {
            if (CallbackAction != null)
            {
                CallbackAction();
                
            }
            RequestAd(type);
        }


        protected void InvokeCallBack()
        {
            if (CallbackAction != null)
                CallbackAction();
        }

        protected void ChangeCallBack(Action callback)
        {
            CallbackAction = callback;
        }
    }
}

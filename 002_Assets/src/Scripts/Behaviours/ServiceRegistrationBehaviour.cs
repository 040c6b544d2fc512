/*
 * Fills the SimpleIoc container that the IoCBehaviour base hands to RegisterServices, one group of
 * related services at a time. Most entries are registered by concrete type or as an interface
 * mapped to an implementation. Objects placed in the scene are exposed through factory lambdas
 * that read this behaviour's inspector fields. The advertising networks are passed as a dictionary
 * built here.
 */
using System.Collections.Generic;
using Assets.BrareNia.Behaviours;
using Assets.BrareNia.Ioc;
using Assets.BrareNia.Multiplayer;
using Assets.BrareNia.Storage;
using Assets.BrareNiaSparks.Authentication;
using Assets.Scripts.Ads;
using Assets.Scripts.Controllers;
using Assets.Scripts.Managers;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using Assets.Scripts.Storage;
using Assets.Scripts.ViewModels;
using Assets.Sudoku.Sudoku.Classic;
using BrareNia.Ads;
using UnityEngine;

namespace Assets.Scripts.Behaviours
{
    /// <summary>
    /// Scene component that owns the application's dependency registrations. Its public fields are
    /// assigned in the Unity inspector and handed to the container as ready-made instances.
    /// </summary>
    public class ServiceRegistrationBehaviour : IoCBehaviour
    {
        public PageNavigationService NavigationServiceService;

        public ThemeService ThemeService;
        public ScreenManager ScreenManager;
        public GameSparksRTUnity GameSparksRTUnity;
	    
		public SudokuDeepLink DeepLinkingService;
		public PopupService PopupService;
		public Purchaser Purchaser;

		/// <summary>
		/// Caps the frame rate and then registers each group in a fixed order, starting with the
		/// file system and IStorage bindings and ending with view models.
		/// </summary>
		protected override void RegisterServices(SimpleIoc container)
        {
            Application.targetFrameRate = 60;
            RegisterBrareNia(container);
            RegisterStorages(container);
            RegisterGameServices(container);
            RegisterFactories(container);
            RegisterManagers(container);
            RegisterAdsServices(container);
            RegisterMultiplayerServices(container);
            RegisterControllers(container);
            RegisterViewModels(container);
        }

        private void RegisterStorages(SimpleIoc container)
        {
            container.Register<SudokuDefaultStorage>();
            container.Register<SudokuDailyStorage>();
            container.Register<SudokuGeneratedStorage>();
            container.Register<SudokuGameStorage>();
            container.Register<AdUnlockableContentStorage>();
            container.Register<PlayerDataStorage>();
            container.Register<MetricsStorage>();
            container.Register<NotificationDataStorage>();
        }

        private void RegisterControllers(SimpleIoc container)
        {
            container.Register<SudokuController>();
            container.Register<SudokuGeneratorController>();
            container.Register<PlayerController>();
            container.Register<MultiplayerController>();
            container.Register<MetricsController>();
            container.Register<BackgroundNotificationController>();
            container.Register<AchievementController>();
        }

        private void RegisterViewModels(SimpleIoc container)
        {
            container.Register<MultiplayerAuthenticationViewModel>();
            container.Register<GameViewModel>();
            container.Register<GameEndViewModel>();
            container.Register<AdContentViewModel>();
            container.Register<SettingsViewModel>();
            container.Register<MultiplayerViewModel>();
        }

        private void RegisterFactories(SimpleIoc container)
        {
            container.Register<SudokuFactory>();
        }

        private void RegisterManagers(SimpleIoc container)
        {
            container.Register<SudokuDefaultManager>();
            container.Register<SudokuDailyManager>();
            container.Register<GameCoopManager>();
            // ISudokuManager resolves to the generator manager. The default and daily managers
            // above are registered only under their own types.
            container.Register<ISudokuManager, SudokuGeneratorManager>();
        }

        private void RegisterAdsServices(SimpleIoc container)
        {
            // Ad networks keyed by name. There is a single Vungle entry, constructed with the
            // argument 1.
            var services = new Dictionary<string, AdServiceBase>
            {
                {"Vungle", new VungleAdService(1)}
            };

            // The lambda captures the local dictionary, so every call to this factory returns the
            // same dictionary instance.
            container.Register(() => services);
            container.Register<IAdService, AdServiceContainer>();
            container.Register<AnalyticsService>();
	        // Each lambda reads its inspector field when it is invoked, so the field holds
	        // whatever is assigned in the scene at that moment.
	        container.Register<IDeepLinkingService>(() => DeepLinkingService);
	        container.Register<IPopupService>(() => PopupService);
	        container.Register(() => Purchaser);
	        // IGameServices resolves to VoxelGameServices.
	        container.Register<IGameServices, VoxelGameServices>();
        }

        private void RegisterGameServices(SimpleIoc container)
        {
            container.Register(() => NavigationServiceService);
            container.Register(() => ThemeService);
            // ScreenManager from the scene is exposed as IScreenService.
            container.Register<IScreenService>(() => ScreenManager);
            // Any exception from the component lookup or the registration is logged and swallowed,
            // so the registration groups that follow still run.
            try
            {
                // Looked up on this same GameObject at registration time rather than read from the
                // inspector field. The lambda captures the result.
                var gameSparks = GetComponent<GameSparksRTUnity>();
                container.Register(() => gameSparks);
            }
            catch (System.Exception e)
            {
                Debug.Log(e.Message);
            }
        }

        private void RegisterMultiplayerServices(SimpleIoc container)
        {
            // All three multiplayer interfaces are bound to Sparks-based implementations.
            container.Register<IAuthenticationService, SparksAuthenticationService>();
            container.Register<IMatchService, Assets.BrareNiaSparks.SparksMatchService>();
            container.Register<IP2PService, Assets.BrareNiaSparks.SparksP2PPService>();
        }

        private void RegisterBrareNia(SimpleIoc container)
        {
            container.Register<IFileSystemService, FileSystemService>();
            container.Register<IStorage, JsonStorage>();
            // This factory constructs a new AdPriorityService each time it is invoked.
            container.Register(() => new AdPriorityService());
        }
    }

}

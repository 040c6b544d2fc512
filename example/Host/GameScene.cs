// The game's scene, built in code as Unity loads it from the scene file: the objects, their scripts and the serialized
// fields the scripts read. The fields left unset here are filled by the Unity stand-in as a saved scene holds them.
using Assets.BrareNia.Threading;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Components;
using Assets.Scripts.Game.Components;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using Assets.Scripts.Services.GameServices;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// Starts the player afresh and loads the scene: built, then woken in Unity's order.
        /// </summary>
        public static void Load()
        {
            // Resets the player loop and clears the static Pages list, which Terminal.FrontPage
            // reads, before the scene is built again.
            PlayerLoop.Reset();
            PageNavigationService.Pages.Clear();
            // Build is passed as the callback that creates the scene's objects.
            PlayerLoop.LoadScene(Build);
        }

        /// <summary>
        /// Creates the services object holding the registration behaviour and a root canvas sized
        /// 1080 by 1920. Each service then gets its own root object, and the registration behaviour
        /// keeps references to those it takes. After that the option pages and the play pages are
        /// built.
        /// </summary>
        private static void Build()
        {
            var services = new GameObject("Services");
            services.AddComponent<GameSparksRTUnity>();
            var registration = services.AddComponent<ServiceRegistrationBehaviour>();

            var canvas = new GameObject("Canvas");
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
            // The screen manager lives on its own root object, and its Canvas field points at the
            // canvas's Canvas component.
            registration.ScreenManager = Add<ScreenManager>("ScreenManager");
            registration.ScreenManager.Canvas = canvas.AddComponent<Canvas>();

            registration.ThemeService = Add<ThemeService>("ThemeService");
            // There is one default theme plus eight available ones, built by Theme from an id and
            // an accent colour.
            registration.ThemeService.DefaultTheme = Theme("Default", new Color(0.2f, 0.4f, 0.8f, 1));
            registration.ThemeService.Themes = Add<ThemeContainerView>("Themes");
            registration.ThemeService.Themes.AvailableThemes = new[]
            {
                Theme("Pink", new Color(0.9f, 0.4f, 0.6f, 1)), Theme("Green", new Color(0.2f, 0.7f, 0.3f, 1)),
                Theme("Ice", new Color(0.5f, 0.8f, 0.9f, 1)), Theme("Dark", new Color(0.3f, 0.3f, 0.3f, 1)),
                Theme("Hacker", new Color(0, 0.8f, 0, 1)), Theme("Midnight", new Color(0.1f, 0.1f, 0.4f, 1)),
                Theme("Winter", new Color(0.7f, 0.8f, 1, 1)), Theme("SteamPunk", new Color(0.6f, 0.4f, 0.2f, 1))
            };

            registration.NavigationServiceService = Add<PageNavigationService>("PageNavigationService");
            registration.PopupService = Add<PopupService>("PopupService");
            registration.Purchaser = Add<Purchaser>("Purchaser");
            registration.DeepLinkingService = Add<SudokuDeepLink>("SudokuDeepLink");
            // These five components are added with no reference kept.
            Add<UnityThreadContext>("UnityThreadContext");
            Add<EventSystem>("EventSystem");
            Add<DataLoaderBehaviour>("DataLoader");
            Add<AudioService>("AudioService");
            Add<GameAchievementReporter>("GameAchievementReporter");

            // The option pages are built first, so the play pages follow them among the canvas's
            // children.
            BuildOptionPages(canvas);
            // This is the same popup service object the registration holds, and BuildPopup fills
            // its content.
            BuildPlayPages(canvas, registration.PopupService);
        }

        /// <summary>
        /// With a null parent the new object stays a root object. Otherwise it is attached without
        /// changing its local position.
        /// </summary>
        internal static T Add<T>(string name, GameObject parent = null) where T : Component
        {
            var gameObject = new GameObject(name);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent.transform, false);
            }
            return gameObject.AddComponent<T>();
        }

        /// <summary>
        /// A theme with plain placeholder colours around its accent.
        /// </summary>
        private static Theme Theme(string id, Color accent)
        {
            // Every theme gets the same neutral colours, and only Id, Accent and MenuActiveAlpha
            // differ. For example, Pink's accent (0.9, 0.4, 0.6, 1) gives a MenuActiveAlpha of
            // (0.9, 0.4, 0.6, 0.5).
            return new Theme
            {
                Id = id, Accent = accent, Background = Color.white, TextColor = Color.black,
                TextSecundaryColor = new Color(0.4f, 0.4f, 0.4f, 1), BorderLine = Color.black,
                InnerLine = new Color(0.6f, 0.6f, 0.6f, 1), ButtonInactiveBackground = new Color(0.9f, 0.9f, 0.9f, 1),
                ErrorHighlight = new Color(1, 0.3f, 0.3f, 1), Highlight = new Color(1, 1, 0.6f, 1),
                ContrastTextColor = Color.white, SidePanel = new Color(0.95f, 0.95f, 0.95f, 1),
                MenuActiveAlpha = new Color(accent.r, accent.g, accent.b, 0.5f)
            };
        }
    }
}

// The game's scene, continued: the main menu (its menus, daily challenge and coop views), the game page and its views,
// the pause and game end pages, the popup's content, the debug options and the prefabs the scripts load by path.
using Assets.BrareNia.Behaviours;
using Assets.Scripts;
using Assets.Scripts.Behaviours;
using Assets.Scripts.Components;
using Assets.Scripts.Game;
using Assets.Scripts.Game.Components;
using Assets.Scripts.Game.ViewControllers;
using Assets.Scripts.Pages;
using Assets.Scripts.Services;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class GameScene
    {
        /// <summary>
        /// The debug options' AutoStart box: a game starts as the scene loads.
        /// </summary>
        public static bool AutoStart { get; set; }

        /// <summary>
        /// Builds the play side of the canvas. Each page added with the canvas as parent becomes
        /// its last child, so these calls fix the pages' sibling order: game, pause, game end,
        /// debug options, then level selection last. Terminal.FrontPage reads that order to choose
        /// which active page is in front. The prefabs are registered before any page is built.
        /// </summary>
        private static void BuildPlayPages(GameObject canvas, PopupService popup)
        {
            BuildPrefabs();
            BuildPopup(popup);
            BuildGamePage(canvas);
            var pause = BuildPausePage(canvas);
            BuildGameEndPage(canvas);

            // The debug options object sits after the game end page under the canvas. Its
            // AutoStart is copied from the static property, which Program sets from "--auto-start"
            // before Load runs.
            var debug = Add<DebugOptions>("DebugOptions", canvas);
            debug.AutoStart = AutoStart;
            debug.PlaysLeft = Label("PlaysLeft", debug.gameObject);
            debug.toggle = Add<Toggle>("DebugPencil", debug.gameObject);
            // Terminal.Click flips a toggle's isOn rather than invoking anything. This listener is
            // what carries that flip to PencilChanged.
            debug.toggle.onValueChanged.AddListener(debug.PencilChanged);
            Button("DebugStart", debug.gameObject, debug.StartGame);
            Button("Autosolve", debug.gameObject, debug.Autosolvegame);

            // The pause page gets the same CoopCreatorView object the level selection page holds.
            // The level selection page is built here, after the pause page exists, and
            // BuildLevelSelectionPage sets its CoopCreatorView before returning it.
            pause.CoopCreatorView = BuildLevelSelectionPage(canvas).CoopCreatorView;
        }

        /// <summary>
        /// The lock marks PrefabHelpers puts on locked buttons, kept under an inactive holder as prefab assets are.
        /// </summary>
        private static void BuildPrefabs()
        {
            // The holder is a root object, not a child of the canvas. It is deactivated before the
            // marks are added, so both marks are inactive in the hierarchy from the start.
            var holder = new GameObject("Prefabs");
            holder.SetActive(false);
            // A single Button sits on the holder itself. It has no listener, and both routers
            // below take it as their Button field.
            var none = holder.AddComponent<Button>();
            var ad = Add<AdsButtonRouter>("ad", holder);
            // The label's text is what the mark shows. Terminal.Describe prints such extra texts
            // after a button's label, as in "[Hint: (ad)]".
            Label("Lock", ad.gameObject, "(ad)");
            ad.Button = none;
            Resources.Register("Prefabs/ad", ad.gameObject);
            var ssz = Add<SuperZenkaiButtonRouter>("SSZ", holder);
            Label("Lock", ssz.gameObject, "(full version)");
            ssz.Button = none;
            Resources.Register("Prefabs/SSZ", ssz.gameObject);
        }

        /// <summary>
        /// Fills the popup service's fields on its own object: a background Image, and a content
        /// child with the description and two buttons. Terminal.OpenPopup counts the popup as open
        /// only when a Button under it is shown, and PopupOk and PopupCancel are those buttons.
        /// </summary>
        private static void BuildPopup(PopupService popup)
        {
            popup.Background = popup.gameObject.AddComponent<Image>();
            popup.PopupContent = Child("PopupContent", popup.gameObject);
            popup.Description = Label("Description", popup.PopupContent);
            // OptionText is the empty "Text" label inside the PopupOk button, so the words on the
            // OK button come from whatever sets OptionText. The cancel label is fixed to "Cancel".
            popup.OptionText = Label("Text", Button("PopupOk", popup.PopupContent, popup.PositiveOption).gameObject);
            Label("Text", Button("PopupCancel", popup.PopupContent, popup.Cancel).gameObject, "Cancel");
        }

        /// <summary>
        /// Builds the game page. The controller is created before the board, the number pad and the
        /// undo/redo buttons so each can be handed it. Its Board and Numbers fields are set only
        /// once those are complete.
        /// </summary>
        private static void BuildGamePage(GameObject canvas)
        {
            var page = Add<GamePage>("GamePage", canvas).gameObject;
            var timer = Add<TimerContainerView>("TimerContainerView", page);
            timer.LevelGrading = Label("Grading", timer.gameObject);
            timer.Timer = Label("Timer", timer.gameObject);
            var notifier = Add<RemoteGameNotifierView>("RemoteGameNotifier", page);
            notifier.Text = Label("State", notifier.gameObject);
            notifier.Status = Add<Image>("Status", notifier.gameObject);
            // Status colours as RGBA from 0 to 1: green for connected, red for disconnected, grey
            // for a player who quit.
            notifier.Connected = new Color(0, 0.8f, 0, 1);
            notifier.Disconnected = new Color(0.9f, 0, 0, 1);
            notifier.PlayerQuit = new Color(0.5f, 0.5f, 0.5f, 1);

            var controller = Add<GameViewController>("GameViewController", page);
            controller.DailyChallenge = Label("DailyChallenge", page, "Daily challenge").gameObject;
            var board = Add<BoardView>("Board", page);
            board.GameViewController = controller;
            // One GridLayoutGroup named "Cells" serves as both the board's Parent and, through its
            // object, its Container. The cell template is built inside that grid.
            board.Parent = Add<GridLayoutGroup>("Cells", board.gameObject);
            board.Container = board.Parent.gameObject;
            board.CellPrefab = Cell(board.Container);
            controller.Board = board;
            // The input manager gets the same board reference the controller holds.
            Add<GameInputManager>("GameInputManager", page).Board = board;

            var numbers = Add<NumbersView>("Numbers", page);
            numbers.NumberButtonContainer = Add<GridLayoutGroup>("NumberButtons", numbers.gameObject);
            // Only one number button is built, inside the NumberButtons grid, and it is kept as
            // the template. Terminal.Label names copies whose names end in "(Clone)" by the value
            // they show rather than by object name.
            var number = Add<NumberView>("Number", numbers.NumberButtonContainer.gameObject);
            FillNumber(number, controller);
            // The NumberView object has no Image yet, so this Button call adds one before adding
            // the Button.
            Button(number.gameObject, number.Clicked);
            numbers.NumberButtonPrefab = number.gameObject;
            controller.Numbers = numbers;

            var tools = Child("Tools", page);
            var pause = Add<PauseView>("Pause", tools);
            pause.Button = Button(pause.gameObject, pause.PauseClicked);
            // The pencil toggle gets only its two images here; no Button or Toggle is added to it
            // in this method.
            var pencil = Add<PencilToogle>("Pencil", tools);
            pencil.IconImage = Add<Image>("Icon", pencil.gameObject);
            pencil.OnBackground = Add<Image>("On", pencil.gameObject);
            var hint = Add<HintButton>("Hint", tools);
            // Passing null means no listener is added, so the hint button's click is left unwired
            // here.
            hint.Button = Button(hint.gameObject, null);
            hint.Icon = Add<Image>("Icon", hint.gameObject);
            hint.IconFiller = Add<Image>("IconFiller", hint.gameObject);
            hint.CounterContainer = Add<Image>("Counter", hint.gameObject);
            hint.CounterContainer.gameObject.AddComponent<Outline>();
            hint.CounterText = Label("Count", hint.CounterContainer.gameObject);
            hint.AdsObject = Label("Ad", hint.gameObject, "(ad)").gameObject;
            // Builds Undo (isNext false) and then Redo (isNext true), each filled like a number
            // button. Because FillNumber takes a NumberView, NextPrevButtonView converts to
            // NumberView.
            foreach (var isNext in new[] { false, true })
            {
                var step = Add<NextPrevButtonView>(isNext ? "Redo" : "Undo", tools);
                step.IsNext = isNext;
                FillNumber(step, controller);
                Button(step.gameObject, step.Clicked);
            }
        }

        /// <summary>
        /// Builds the cell template under the board's grid. The Image is added before Button so
        /// that Button finds it and adds no second one. The three highlight images come next, then
        /// the emblem, the value and the pencil-mark grid.
        /// </summary>
        private static GameObject Cell(GameObject parent)
        {
            var cell = Add<CellView>("Cell", parent);
            cell.gameObject.AddComponent<Image>();
            Button(cell.gameObject, cell.OnClicked);
            cell.SelectedBackground = Add<Image>("Selected", cell.gameObject);
            cell.ContextSelectBackground = Add<Image>("ContextSelected", cell.gameObject);
            cell.ErrorSelectBackground = Add<Image>("Error", cell.gameObject);
            cell.EmblemImage = Add<Image>("Emblem", cell.gameObject);
            // Cells and number buttons share the Value helper. Terminal.ValueName reads the
            // result's Text, or else its Emblem sprite name.
            cell.CellValue = Value(cell.gameObject);
            cell.AnnotationsContainer = Add<GridLayoutGroup>("Annotations", cell.gameObject);
            return cell.gameObject;
        }

        /// <summary>
        /// Puts the Text directly on the Value object and the emblem on a child. Only the emblem
        /// gets the theme-aware behaviour.
        /// </summary>
        private static CellValueView Value(GameObject parent)
        {
            var value = Add<CellValueView>("Value", parent);
            value.Text = value.gameObject.AddComponent<Text>();
            value.Emblem = Add<Image>("Emblem", value.gameObject);
            value.Emblem.gameObject.AddComponent<ImageThemeAwareBehaviour>();
            return value;
        }

        /// <summary>
        /// Shared by number buttons and by the undo/redo buttons. Each gets the controller, a value
        /// view, a "Left" counter label, a strike-through image and a circle child.
        /// </summary>
        private static void FillNumber(NumberView number, GameViewController controller)
        {
            number.GameViewController = controller;
            number.CellValue = Value(number.gameObject);
            number.CounterText = Label("Left", number.gameObject);
            number.StrikeThrough = Add<Image>("StrikeThrough", number.gameObject);
            number.NumberCircle = Child("Circle", number.gameObject);
        }

        /// <summary>
        /// Returns the page so that BuildPlayPages can give it the coop creator view afterwards.
        /// </summary>
        private static PausePage BuildPausePage(GameObject canvas)
        {
            var page = Add<PausePage>("PausePage", canvas);
            var root = page.gameObject;
            page.Header = Child("Header", root);
            page.Grading = Label("Grading", page.Header);
            page.Time = Label("Time", page.Header);
            // The header's Close button and the Resume button both call ResumeGame.
            page.CloseButton = Button("Close", page.Header, page.ResumeGame).gameObject;
            page.FrameFooter = Add<Image>("FrameFooter", root);
            Button("Resume", root, page.ResumeGame);
            var restart = Button("Restart", root, page.Restart).gameObject;
            page.LastValidState = Button("LastValidBoard", root, page.ResetToLastValidState);
            // The "(ad)" label sits inside the LastValidBoard button, so Terminal.Describe prints
            // the button as "[LastValidBoard: (ad)]" rather than as a bare name.
            page.LastValidBoardAdGo = Label("Ad", page.LastValidState.gameObject, "(ad)").gameObject;
            var clear = Button("ClearAnnotations", root, page.ClearAnnotations).gameObject;
            var coop = Button("PlayCoop", root, page.SwitchToCoop).gameObject;
            var device = Button("SwitchDevice", root, page.SwitchDevice).gameObject;
            // The pause page gets five objects as InactiveButtonsOnRemoteGame. Resume, SaveAndQuit
            // and Quit are not among them. ContinueOffline is the single entry of
            // InactiveOnOfflineGame.
            page.InactiveButtonsOnRemoteGame = new[] { restart, page.LastValidState.gameObject, clear, coop, device };
            page.InactiveOnOfflineGame = new[] { Button("ContinueOffline", root, page.SwitchToOffline).gameObject };
            Button("SaveAndQuit", root, page.SaveNQuit);
            Button("Quit", root, page.Quit);
            return page;
        }

        /// <summary>
        /// The stats block holds a difficulty label and four captioned rows. The logo and the
        /// clipboard notice both start inactive, and the BackToMenu button is kept as the page's
        /// Button.
        /// </summary>
        private static void BuildGameEndPage(GameObject canvas)
        {
            var page = Add<GameEndPage>("GameEndPage", canvas);
            var root = page.gameObject;
            page.Stats = Add<RectTransform>("Stats", root);
            page.Difficulty = Label("Difficulty", page.Stats.gameObject);
            // For example, Row("Time") makes a "Time" child holding a "Caption" label reading
            // "Time:". It returns the empty "Value" label for the page to fill.
            page.Time = Row("Time", page.Stats.gameObject);
            page.Plays = Row("Plays", page.Stats.gameObject);
            page.Hints = Row("Hints", page.Stats.gameObject);
            page.Annotations = Row("Annotations", page.Stats.gameObject);
            page.LogoForScreenshots = Child("Logo", page.Stats.gameObject);
            page.LogoForScreenshots.SetActive(false);
            page.CopiedToclipboard = Label("Copied", root, "Copied to the clipboard");
            page.CopiedToclipboard.gameObject.SetActive(false);
            page.Button = Button("BackToMenu", root, page.LaunchLevelSelection);
            Button("Share", root, page.LaunchShare);
        }

        private static LevelSelectionPage BuildLevelSelectionPage(GameObject canvas)
        {
            var page = Add<LevelSelectionPage>("LevelSelectionPage", canvas);
            var root = page.gameObject;
            // The Back button is scaled to zero. Terminal.Shown treats a zero x scale as hidden,
            // so Back is neither listed nor clickable until its scale changes.
            page.BackButton = Button("Back", root, page.BackPressed).gameObject;
            page.BackButton.transform.localScale = Vector3.zero;

            var menu = page.MenuContainer = Child("MainMenu", root);
            Button("New", menu, page.NewPressed);
            page.ResumeGameObject = Button("Resume", menu, page.ResumeGame).gameObject;
            page.DailyChallengeGameObject = Button("DailyChallenge", menu, page.DailyChallenge).gameObject;
            // The stat display's labels sit inside the DailyChallenge button. Terminal.Print skips
            // texts under a Selectable, so they show in the button's description instead.
            var stat = Add<DailyChallengeStatDisplay>("Played", page.DailyChallengeGameObject);
            stat.Date = Label("Date", stat.gameObject);
            stat.Time = Label("Time", stat.gameObject);
            stat.Grading = Label("Grading", stat.gameObject);
            Button("Online", menu, page.OnlinePressed);
            Button("Settings", menu, page.OpenSettings);
            Button("Statistics", menu, page.OpenStats);
            Button("Achievements", menu, page.OpenAchievements);
            page.LeaderboardButton = Button("Leaderboards", menu, page.OpenLeaderboards).gameObject;
            Button("About", menu, page.OpenAbout);
            Button("Rate", menu, page.Rate);
            Button("Contact", menu, page.OpenEmail);
            page.SuperZenkaiButton = Button("FullVersion", menu, page.OpenSuperZenkaiInfo).gameObject;
            page.QuitButton = Button("Quit", menu, page.Quit).gameObject;

            // The same Levels object is assigned to both container fields.
            page.LevelSelectionContainer = page.LevelsContainer = Child("Levels", root);
            // The level button template has no listener and sits inside Levels. Its "Text" label
            // carries a StringResourceSetter.
            page.ButtonPrefab = Button("Level", page.LevelsContainer, null).gameObject;
            Label("Text", page.ButtonPrefab).gameObject.AddComponent<StringResourceSetter>();

            page.OnlineOptions = Child("OnlineMenu", root);
            Button("Coop", page.OnlineOptions, page.CoopPressed);
            page.ContinueCoopButton = Button("ContinueCoop", page.OnlineOptions, page.ContinueCoop).gameObject;
            // RoomVisibility and CoopMenu are children of the page root, not of OnlineMenu.
            page.PublicPrivateSelection = Child("RoomVisibility", root);
            Button("PublicRoom", page.PublicPrivateSelection, page.PublicRoomSelected);
            Button("PrivateRoom", page.PublicPrivateSelection, page.PrivateRoomSelected);
            page.CoopOptions = Child("CoopMenu", root);
            Button("CreateCoop", page.CoopOptions, page.CoopCreatePressed);
            Button("JoinCoop", page.CoopOptions, page.CoopJoinPressed);

            // The lobby refers back to the page. The Room template is a sibling of the Rooms panel
            // under Lobby, not a child of the panel. The Rooms panel stacks its children with a
            // VerticalLayoutGroup.
            var lobby = Add<LobbyView>("Lobby", root);
            page.Lobby = lobby.gameObject;
            lobby.LevelSelectionPage = page;
            lobby.NoRoomsText = Label("NoRooms", page.Lobby, "No open rooms");
            lobby.Panel = Add<RectTransform>("Rooms", page.Lobby);
            lobby.Panel.gameObject.AddComponent<VerticalLayoutGroup>();
            var room = Add<RoomView>("Room", page.Lobby);
            Button(room.gameObject, room.OnClicked);
            room.GradingText = Label("Grading", room.gameObject);
            lobby.Prefab = (RectTransform)room.transform;

            // The join view has a digit template inside Digits with no listener. The Join, clear,
            // delete and cancel buttons are wired to the view. Unlike the create view's parts, the
            // error and joining labels are not deactivated here.
            var join = page.CoopJoinView = Add<CoopMatchJoinView>("JoinRoom", root);
            page.CoopJoinOptions = join.gameObject;
            join.LevelSelectionPage = page;
            join.HelpText = Label("Help", join.gameObject, "Type the room's code");
            join.MatchCode = Label("Code", join.gameObject);
            join.NumberContainer = Child("Digits", join.gameObject);
            join.ButtonPrefab = Button("Digit", join.NumberContainer, null).gameObject;
            Label("Text", join.ButtonPrefab);
            join.JoinButton = Button("Join", join.gameObject, join.Join);
            join.ClearButton = Button("ClearCode", join.gameObject, join.Clear);
            Button("DeleteDigit", join.gameObject, join.DeleteLast);
            Button("CancelJoin", join.gameObject, join.Cancel);
            join.ErrorGo = Label("Error", join.gameObject, "Could not join the room").gameObject;
            join.LoadingPopup = Label("Joining", join.gameObject, "Joining...").gameObject;

            // The CodeInfo group with its code and Share button starts inactive, as does the
            // clipboard notice.
            var create = page.CoopCreatorView = Add<CoopMatchCreatorView>("CreateRoom", root);
            page.CoopCreateOptions = create.gameObject;
            create.LevelSelectionPage = page;
            create.LoadingText = Label("Loading", create.gameObject);
            create.CodeInfo = Child("CodeInfo", create.gameObject);
            create.MatchCode = Label("Code", create.CodeInfo);
            Button("ShareCode", create.CodeInfo, create.Share);
            create.CodeInfo.SetActive(false);
            create.CopiedToClipboard = Label("Copied", create.gameObject, "Copied to the clipboard");
            create.CopiedToClipboard.gameObject.SetActive(false);
            return page;
        }

        /// <summary>
        /// SetParent with false keeps the child's local position at its default, so
        /// Terminal.Shown's sum of localPosition.x is untouched by anything built here.
        /// </summary>
        private static GameObject Child(string name, GameObject parent)
        {
            var child = new GameObject(name);
            child.transform.SetParent(parent.transform, false);
            return child;
        }

        /// <summary>
        /// Labels default to empty text. Terminal.Print skips empty texts, so such labels show
        /// nothing until a script sets them.
        /// </summary>
        private static Text Label(string name, GameObject parent, string text = "")
        {
            var label = Add<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>
        /// A value shown after its caption, as "Time:" then the time.
        /// </summary>
        private static Text Row(string caption, GameObject parent)
        {
            var row = Child(caption, parent);
            Label("Caption", row, caption + ":");
            return Label("Value", row);
        }

        private static Button Button(string name, GameObject parent, UnityAction onClick)
        {
            return Button(Child(name, parent), onClick);
        }

        /// <summary>
        /// The object's button (with its image), its click wired to the method the scene names.
        /// </summary>
        private static Button Button(GameObject gameObject, UnityAction onClick)
        {
            // An Image is added only when the object has none, so Cell's own Image is reused.
            if (gameObject.GetComponent<Image>() == null)
            {
                gameObject.AddComponent<Image>();
            }
            var button = gameObject.AddComponent<Button>();
            // A null action is allowed, and then the button is returned with no listener.
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }
    }
}

using Assets.BrareNia.ComponentModel;

namespace Assets.Scripts.Model
{
    /// <summary>
    /// The player's settings; views bind each by its property name.
    /// </summary>
    public class PlayerSettings : ObservableObject
    {
        private bool _sfx = true;
        private bool _backgroundMusic = true;
        private float _bgMusicVolume = 0.5f;
        private bool _isFullscreen;
        private bool _blockScreenLock;
        private bool _showTimer = true;
        private bool _autoDeleteAnnotations = true;
        private bool _showNumberCounter = true;
        private bool _disableNumberButtonOnComplete = true;
        private bool _highlightBoard = true;
        private bool _highlightSameValues = true;
        private bool _showBoardErrors = true;
        private bool _disableHints;
        private bool _enablePuzzleBackground = true;
        private bool _canSendBackgroundNotifications = true;
        private bool _canAutoLoginToGameServices = true;
        private int _autoLoginFails;
        private string _currLanguageLocale;
        private SudokuEmblemsType _emblem;

        public bool Sfx
        {
            get { return _sfx; }
            set { Set(ref _sfx, value, "Sfx"); }
        }

        public bool BackgroundMusic
        {
            get { return _backgroundMusic; }
            set { Set(ref _backgroundMusic, value, "BackgroundMusic"); }
        }

        public float BgMusicVolume
        {
            get { return _bgMusicVolume; }
            set { Set(ref _bgMusicVolume, value, "BgMusicVolume"); }
        }

        public bool IsFullscreen
        {
            get { return _isFullscreen; }
            set { Set(ref _isFullscreen, value, "IsFullscreen"); }
        }

        public bool BlockScreenLock
        {
            get { return _blockScreenLock; }
            set { Set(ref _blockScreenLock, value, "BlockScreenLock"); }
        }

        public bool ShowTimer
        {
            get { return _showTimer; }
            set { Set(ref _showTimer, value, "ShowTimer"); }
        }

        /// <summary>
        /// A digit placed clears that digit's annotations in its row, column and box.
        /// </summary>
        public bool AutoDeleteAnnotations
        {
            get { return _autoDeleteAnnotations; }
            set { Set(ref _autoDeleteAnnotations, value, "AutoDeleteAnnotations"); }
        }

        public bool ShowNumberCounter
        {
            get { return _showNumberCounter; }
            set { Set(ref _showNumberCounter, value, "ShowNumberCounter"); }
        }

        public bool DisableNumberButtonOnComplete
        {
            get { return _disableNumberButtonOnComplete; }
            set { Set(ref _disableNumberButtonOnComplete, value, "DisableNumberButtonOnComplete"); }
        }

        public bool HighlightBoard
        {
            get { return _highlightBoard; }
            set { Set(ref _highlightBoard, value, "HighlightBoard"); }
        }

        public bool HighlightSameValues
        {
            get { return _highlightSameValues; }
            set { Set(ref _highlightSameValues, value, "HighlightSameValues"); }
        }

        public bool ShowBoardErrors
        {
            get { return _showBoardErrors; }
            set { Set(ref _showBoardErrors, value, "ShowBoardErrors"); }
        }

        public bool DisableHints
        {
            get { return _disableHints; }
            set { Set(ref _disableHints, value, "DisableHints"); }
        }

        public bool EnablePuzzleBackground
        {
            get { return _enablePuzzleBackground; }
            set { Set(ref _enablePuzzleBackground, value, "EnablePuzzleBackground"); }
        }

        public bool CanSendBackgroundNotifications
        {
            get { return _canSendBackgroundNotifications; }
            set { Set(ref _canSendBackgroundNotifications, value, "CanSendBackgroundNotifications"); }
        }

        public bool CanAutoLoginToGameServices
        {
            get { return _canAutoLoginToGameServices; }
            set { Set(ref _canAutoLoginToGameServices, value, "CanAutoLoginToGameServices"); }
        }

        public int AutoLoginFails
        {
            get { return _autoLoginFails; }
            set { Set(ref _autoLoginFails, value, "AutoLoginFails"); }
        }

        /// <summary>
        /// Locale of the chosen language; empty follows the system's.
        /// </summary>
        public string CurrLanguageLocale
        {
            get { return _currLanguageLocale; }
            set { Set(ref _currLanguageLocale, value, "CurrLanguageLocale"); }
        }

        public SudokuEmblemsType Emblem
        {
            get { return _emblem; }
            set { Set(ref _emblem, value, "Emblem"); }
        }
    }
}

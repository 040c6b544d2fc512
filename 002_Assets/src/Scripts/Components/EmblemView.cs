/*
 * One choice in the emblem picker. It shows the emblem's localized name and preview cells, and
 * highlights itself when the player's Emblem setting matches it.
 */
using Assets.Scripts.Helpers;
using Assets.Scripts.Model;
using Assets.Scripts.Services;
using Assets.Scripts.Views;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Components
{
    public class EmblemView : BaseGameView
    {
        public GameObject TextParent;
        public Text Name;
        public GameObject SelectedBackground;
        SudokuEmblemsType _emblem;
        private CellValueView[] _texts;
        private PlayerSettings _settings;

        /// <summary>
        /// Flagged as localized, so OnLanguageChanged rewrites the name.
        /// </summary>
        public EmblemView()
        {
            UsesLocalizedResources = true;
        }

        protected override void Start()
        {
            base.Start();
            // Passing true also collects cells on inactive children.
            _texts = TextParent.GetComponentsInChildren<CellValueView>(true);
            _settings = GetService<Controllers.PlayerController>().PlayerData.Settings;
            // The selected background follows the Emblem setting, shown only when it equals this
            // view's emblem.
            Binder.Bind<PlayerSettings>(_settings, "Emblem", set =>
            {
                SelectedBackground.gameObject.SetActive(set.Emblem == _emblem);
            }, true);

            // Preview cells show the values 1 to N in order, so the first cell shows 1.
            var emblems = SudokuEmblems.Instance[_emblem];
            for (int i = 0; i < _texts.Length; i++)
            {
                _texts[i].SetEmblems(emblems);
                _texts[i].SetValue(i + 1);
            }
        }

        /// <summary>
        /// Start reads _emblem, so Init has to run before Start.
        /// </summary>
        public void Init(SudokuEmblemsType emblem)
        {
            _emblem = emblem;
            OnLanguageChanged();
        }

        public void SelectEmblem()
        {
            // Plays the sound, then asks the settings view model to set this emblem. The highlight
            // updates through the binding on Emblem.
            AudioService.Instance.On();
            GetService<ViewModels.SettingsViewModel>().SetEmblem(_emblem);
        }

        protected override void OnLanguageChanged()
        {
            base.OnLanguageChanged();
            Name.text = StringResources.GetLocalisedString(_emblem);
        }
    }
}

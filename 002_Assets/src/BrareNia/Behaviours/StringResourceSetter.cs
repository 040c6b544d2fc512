using Assets.BrareNia.Resources;
using Assets.BrareNia.Views;
using UnityEngine.UI;

namespace Assets.BrareNia.Behaviours
{
    /// <summary>
    /// Shows the string ResourceId names in the Text beside it, in the current language.
    /// </summary>
    public class StringResourceSetter : IoView
    {
        public string _resourceId;

        private Text _text;

        public StringResourceSetter()
        {
            UsesLocalizedResources = true;
        }

        public string ResourceId
        {
            get { return _resourceId; }
            set
            {
                _resourceId = value;
                TriggerLanguageChanged();
            }
        }

        public void TriggerLanguageChanged()
        {
            OnLanguageChanged();
        }

        protected override void OnLanguageChanged()
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }
            if (_text != null && !string.IsNullOrEmpty(_resourceId) && ResourceManager.Instance != null)
            {
                _text.text = ResourceManager.GetString(_resourceId);
            }
            base.OnLanguageChanged();
        }
    }
}

/*
 * Global entry point for localized strings: a singleton built in the static constructor and set up
 * to read property files under Data, with English as default. SetConfiguration swaps in a new
 * ResourceController and reloads the default language. SetCurrentLanguage loads a language's
 * strings and then raises LanguageChanged. GetString and GetDefaultString forward to the
 * singleton's controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.BrareNia.Resources.Data;
using Assets.BrareNia.Resources.Loader;
using UnityEngine;

namespace Assets.BrareNia.Resources
{
    public class ResourceManager
    {
        static ResourceManager()
        {
            // Instance has to exist before SetConfiguration, which writes every setting through
            // it.
            Instance = new ResourceManager();
            const string dataFolder = "Data";
            SetConfiguration(new ResourceManagerConfiguration { DefaultLanguage = Languages.English, StringLoader = new PropertyStringLoader(new Storage.TextAssetFileSystemService()), SupportedLanguages = Languages.KnownLanguages, ResourcesPath = dataFolder});
        }

        public Language DefaultLanguage { get; private set; }


        public Language CurrentLanguage { get; private set; }


        public ICollection<Language> SupportedLanguages { get; set; }

        public static ResourceManager Instance { get; private set; }
        public ResourceController<string> StringResources { get; set; }

        #region Delegates and Events

        public event EventHandler LanguageChanged;
        #endregion

        public static string GetString(string key)
        {
            return Instance.StringResources.GetValue(key);
        }

        public static string GetDefaultString(string key)
        {
            return Instance.StringResources.GetDefaultValue(key);
        }

        public static void SetConfiguration(ResourceManagerConfiguration config)
        {
            Instance.DefaultLanguage = config.DefaultLanguage;
            Instance.SupportedLanguages = config.SupportedLanguages;
            Instance.StringResources = new ResourceController<string>(config.ResourcesPath, config.StringLoader);
            // The new controller has nothing loaded yet, even when the language stays the same.
            Instance.CurrentLanguage = null;
            Instance.SetCurrentLanguage(Instance.DefaultLanguage);
        }
        #region CULTURES & RESOURCEMANAGERS
        /// <summary>
        /// Sets the current language.
        /// </summary>
        /// <param name="l"></param>
        public void SetCurrentLanguage(Language l)
        {
            // Language equality compares Locale only, so a different instance with the same locale
            // changes nothing and raises no event.
            if (CurrentLanguage==l)
            {
                return;
            }

            CurrentLanguage = l;
            // Any Language is accepted without checking SupportedLanguages. A non-null one is
            // required whenever it differs from the default, since the loader reads its Locale.
            StringResources.SetLanguage(CurrentLanguage, DefaultLanguage);
            // Raised after loading so handlers already see the new strings.
            OnLanguageChanged();
        }

        /// <summary>
        /// Called when the current language changed.
        /// </summary>
        protected virtual void OnLanguageChanged()
        {
            var handler = LanguageChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion
    }
}

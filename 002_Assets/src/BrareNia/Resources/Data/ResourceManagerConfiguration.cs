/*
 * Settings read by ResourceManager.SetConfiguration: the default language (English unless
 * overwritten), supported languages, string loader and base resources path. None of them is
 * validated here.
 */
using System.Collections.Generic;
using Assets.BrareNia.Resources.Loader;

namespace Assets.BrareNia.Resources.Data
{
    public sealed class ResourceManagerConfiguration
    {
        public ResourceManagerConfiguration()
        {
            DefaultLanguage = Languages.English;
        }

        public Language DefaultLanguage { get; set; }

        public ICollection<Language> SupportedLanguages { get; set; }

        public IResourceLoader<string> StringLoader { get; set; }

        public string ResourcesPath { get; set; }
    }
}

/*
 * Looks up resources of type T by key for the current language, falling back to the default
 * language and then to the key itself. SetLanguage must run before any lookup. It loads the
 * default collection on its first call only, then either loads the current language's collection
 * or, when both languages share a Locale, reuses the default one.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.BrareNia.Resources.Data;
using Assets.BrareNia.Resources.Loader;

namespace Assets.BrareNia.Resources
{
    public sealed class ResourceController<T> where T : class
    {
        private readonly string _basePath;
        private readonly IResourceLoader<T> _resourceLoader;
        private ResourceCollection<T> _defaultCollection;
        private ResourceCollection<T> _currentLanguageCollection;
        public ResourceController(string basePath, IResourceLoader<T> resourceLoader)
        {
            _basePath = basePath;
            _resourceLoader = resourceLoader;
        }

        public T GetDefaultValue(string key)
        {
            T value = default(T);
            if (_defaultCollection.TryGetValue(key, out value))
            {
                return value;
            }
            return key as T;
        }

        /// <summary>
        /// A key missing in the pt collection but present in the default returns the default value.
        /// A key missing in both makes a string controller return the key itself, while for other T
        /// the as cast gives null.
        /// </summary>
        public T GetValue(string key)
        {
            T value = default(T);
            if (_currentLanguageCollection.TryGetValue(key, out value) ||
                _defaultCollection.TryGetValue(key, out value))
            {
                return value;
            }
            return key as T;
        }

        /// <summary>
        /// Lists only the current language's entries, without the default fallback, as a copied
        /// list.
        /// </summary>
        public IEnumerable<KeyValuePair<string, T>> GetAllValues()
        {
            return _currentLanguageCollection.ToList();
        }

        public void SetLanguage(Language currLang, Language defaultLang)
        {
            if (_defaultCollection == null)
            {
                _defaultCollection = _resourceLoader.LoadResources(_basePath);
            }

            if (currLang != defaultLang)
            {
                _currentLanguageCollection = _resourceLoader.LoadResources(_basePath, currLang);
            }
            else
            {
                _currentLanguageCollection = _defaultCollection;
            }
        }

        private class ResourceComparer<T1> : IEqualityComparer<KeyValuePair<string, T1>>
        {
            public bool Equals(KeyValuePair<string, T1> x, KeyValuePair<string, T1> y)
            {
                return x.Key.Equals(y.Key);
            }

            public int GetHashCode(KeyValuePair<string, T1> obj)
            {
                return obj.Key.GetHashCode();
            }
        }
    }
}

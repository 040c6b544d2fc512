/*
 * Defines eleven fixed Language instances and KnownLanguages, a list of all of them in declaration
 * order.
 */
using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Resources.Data
{
    public static class Languages
    {
        /// <summary>
        /// Only Locale takes part in equality; Name is display text.
        /// </summary>
        public static readonly Language English = new Language {Locale = "en", Name = "English"};
        public static readonly Language Portuguese = new Language {Locale = "pt", Name = "Português"};
        public static readonly Language Spanish = new Language {Locale = "es", Name = "Español"};
        public static readonly Language French = new Language {Locale = "fr", Name = "Français"};
        public static readonly Language German = new Language {Locale = "de", Name = "Deutsche"};
        public static readonly Language Polish = new Language { Locale = "pl", Name = "Polski" };
        public static readonly Language Slaski = new Language { Locale = "pl-sl", Name = "Śląski" };
        public static readonly Language Japanese = new Language {Locale = "ja", Name = "日本語"};
        public static readonly Language Chinese = new Language {Locale = "cn", Name = "中文"};
        public static readonly Language Czech = new Language {Locale = "cz", Name = "čeština"};
        public static readonly Language Russian = new Language { Locale = "ru", Name = "русский" };

        /// <summary>
        /// Static initializers run in textual order, so the fields above are already set when this
        /// list is built. readonly only fixes the reference, so the list can still be changed
        /// through ICollection. ResourceManager's default configuration passes this same instance
        /// as SupportedLanguages.
        /// </summary>
        public static readonly ICollection<Language> KnownLanguages = new List<Language>
        {
            English,
            Portuguese,
            Spanish,
            French,
            German,
            Polish,
            Slaski,
            Japanese,
            Chinese,
            Czech,
            Russian
        };
    }
}

/*
 * Represents a language whose identity is its Locale alone. Equals, GetHashCode, == and != all
 * compare or hash Locale with ordinal, case-sensitive string comparison and ignore Name. So {en,
 * English} equals {en, Anglais} but not {EN, English}.
 */
using System;

// ReSharper disable once CheckNamespace
namespace Assets.BrareNia.Resources.Data
{
    public class Language : IEquatable<Language>
    {
        public string Name { get; set; }
        public string Locale { get; set; }

        #region Equality members

        public bool Equals(Language other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Locale, other.Locale);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((Language)obj);
        }

        public override int GetHashCode()
        {
            // A null Locale hashes to 0, consistent with two null locales comparing equal.
            return Locale != null ? Locale.GetHashCode() : 0;
        }

        public static bool operator ==(Language left, Language right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(Language left, Language right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// Backs == and !=: two nulls are equal and one null is not. Objects of different runtime
        /// types never match, even with the same Locale.
        /// </summary>
        public static bool Equals(Language x, Language y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            if (x.GetType() != y.GetType()) return false;
            return string.Equals(x.Locale, y.Locale);
        }

        #endregion
    }
}

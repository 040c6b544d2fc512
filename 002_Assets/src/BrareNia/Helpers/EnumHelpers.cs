/*
 * Parses enum member names case-sensitively, throwing when the name is unknown or T is not an
 * enum.
 */
using System;

namespace Assets.BrareNia.Helpers
{
    public static class EnumHelpers
    {
        public static T GetValue<T>(this string id)
        {
            return (T) Enum.Parse(typeof(T), id);
        }

        public static T ToEnum<T>(this string v)
        {
            return GetValue<T>(v);
        }

        public static void NoOp()
        {
        }
    }
}

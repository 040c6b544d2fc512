/*
 * Gives method-style names to desktop reflection properties and calls, so code written with calls
 * like GetIsGenericType() or GetBaseType() builds on the full framework. Each method is a one-line
 * pass-through with no caching. Calling one on a null receiver throws NullReferenceException when
 * the member is read.
 */
using System;
using System.Reflection;

namespace Assets.BrareNia.Port
{
    /// <summary>
    /// Nasty hack to fake WinStore type methods from the desktop framework
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// Assembly.GetExecutingAssembly returns the assembly that contains this class, not the
        /// caller's.
        /// </summary>
        public static Assembly MyGetExecutingAssembly()
        {
            return Assembly.GetExecutingAssembly();
        }

        public static Assembly GetAssembly(this Type t)
        {
            return t.Assembly;
        }

        public static bool GetIsPrimitive(this Type t)
        {
            return t.IsPrimitive;
        }

        public static bool GetIsAbstract(this Type t)
        {
            return t.IsAbstract;
        }

        public static bool GetIsInterface(this Type t)
        {
            return t.IsInterface;
        }

        public static bool GetIsGenericType(this Type t)
        {
            return t.IsGenericType;
        }

        public static bool GetIsNestedPrivate(this Type t)
        {
            return t.IsNestedPrivate;
        }

        public static bool GetIsAssignableFrom(this Type t, Type other)
        {
            return t.IsAssignableFrom(other);
        }

        public static bool GetIsInstanceOfType(this Type t, object other)
        {
            return t.IsInstanceOfType(other);
        }

        public static MethodInfo GetMethod(this Delegate d)
        {
            return d.Method;
        }

        /// <summary>
        /// Prefixed with My because Type and MemberInfo already have GetCustomAttributes(Type,
        /// bool) instance methods, which the compiler would choose over an extension of the same
        /// name.
        /// </summary>
        public static object[] MyGetCustomAttributes(this MemberInfo m, Type t, bool b)
        {
            return m.GetCustomAttributes(t, b);
        }

        public static object[] MyGetCustomAttributes(this Type m, Type t, bool b)
        {
            return m.GetCustomAttributes(t, b);
        }

        public static Type GetBaseType(this Type m)
        {
            return m.BaseType;
        }
    }
}

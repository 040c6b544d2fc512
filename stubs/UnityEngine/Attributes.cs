// Stand-in for Unity's script attributes SerializeField and DisallowMultipleComponent: marks only, as the stand-in
// keeps every field and the scripts add no component twice.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute
    {
    }
}

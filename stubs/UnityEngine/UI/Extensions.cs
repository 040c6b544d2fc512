// Stand-in for the namespace of the Unity UI Extensions package, which three scripts import without using any of its
// types: the namespace exists, holding nothing public.
namespace UnityEngine.UI.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

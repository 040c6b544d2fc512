/*
 * Generic loader that returns a ResourceCollection of T from a path, with an overload that also
 * takes a Language.
 */
using Assets.BrareNia.Resources.Data;

namespace Assets.BrareNia.Resources.Loader
{
    public interface IResourceLoader<T>
    {
        ResourceCollection<T> LoadResources(string path);
        ResourceCollection<T> LoadResources(string path,Language language);
    }
}

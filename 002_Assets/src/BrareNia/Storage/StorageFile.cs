/*
 * A StorageItem that stands for a file; name, path and path-based equality come from the base.
 */
namespace Assets.BrareNia.Storage
{
    public class StorageFile : StorageItem
    {
    }
}

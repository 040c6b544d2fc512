/*
 * A StorageItem that stands for a folder; name, path and path-based equality come from the base.
 */
namespace Assets.BrareNia.Storage
{
    public class StorageFolder : StorageItem
    {
    }
}

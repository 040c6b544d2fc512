/*
 * File system abstraction: listing the folders and files under a path, reading and writing whole
 * files as strings, and building an item path from a path and a name. WriteFile takes the content
 * before the path.
 */
using System.Collections.Generic;

namespace Assets.BrareNia.Storage
{
    public interface IFileSystemService
    {
        ICollection<StorageFolder> GetFoldersFromPath(string path);
        ICollection<StorageFile> GetFilesFromPath(string path);
        string ReadFile(string filePath);
        void WriteFile(string content, string filePath);
        string GetItemPath(string path, string itemName);
    }
}

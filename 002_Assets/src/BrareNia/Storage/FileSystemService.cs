/*
 * Implements the file system service directly on System.IO. It lists the subfolders and files of a
 * directory, reads and writes whole text files, and joins paths with Path.Combine. File listings
 * leave out Unity's .meta companion files, but folder listings are not filtered.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Storage
{
    public class FileSystemService : IFileSystemService
    {
        private const string UnityFileExtension = ".meta";

        #region IFileSystemService Members

        public ICollection<StorageFolder> GetFoldersFromPath(string path)
        {
            return Directory.GetDirectories(path).Select(dir => new StorageFolder
            {
                Path = dir,
                Name = Path.GetFileName(dir)
            }).ToList();
        }

        public ICollection<StorageFile> GetFilesFromPath(string path)
        {
            return Directory.
                GetFiles(path).
                Select(f => new StorageFile
                {
                    Name = Path.GetFileName(f),
                    Path = f
                })
                .Where(f => !f.Name.EndsWith(UnityFileExtension)).ToList();
        }

        public string ReadFile(string filePath)
        {
            return File.ReadAllText(filePath);
        }

        public void WriteFile(string content, string filePath)
        {
            // Creates the file, or replaces its whole content if it exists.
            File.WriteAllText(filePath, content);
        }

        public string GetItemPath(string path, string itemName)
        {
            return Path.Combine(path, itemName);

        }

        #endregion
    }
}

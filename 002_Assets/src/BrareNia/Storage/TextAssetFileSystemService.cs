/*
 * A read-only file system service over Unity's Resources folder. Listing and reading files go
 * through Resources TextAssets, while listing folders and writing throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Storage
{
    public class TextAssetFileSystemService : IFileSystemService
    {
        public ICollection<StorageFolder> GetFoldersFromPath(string path)
        {
            throw new NotSupportedException();
        }

        public ICollection<StorageFile> GetFilesFromPath(string path)
        {
            // Each item's Path is the folder joined with the asset name, which has no extension,
            // so it can be passed back to ReadFile. Distinct compares by Path, so assets whose
            // names differ only by extension collapse into one entry.
            return UnityEngine.Resources.
                LoadAll<TextAsset>(path)
                .Select(ta => new StorageFile()
                {
                    Name = ta.name,
                    Path = GetItemPath(path, ta.name)
                })
                .Distinct()
                .ToList();
        }

        public string ReadFile(string filePath)
        {
            // Resources.Load returns null for a missing asset, so an unknown path throws
            // NullReferenceException when .text is read.
            return UnityEngine.Resources.Load<TextAsset>(filePath).text;
        }

        public void WriteFile(string content, string filePath)
        {
            throw new NotSupportedException();
        }

        public string GetItemPath(string path, string itemName)
        {
            return System.IO.Path.Combine(path, itemName);
        }
    }
}

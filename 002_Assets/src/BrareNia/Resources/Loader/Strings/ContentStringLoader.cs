/*
 * Turns a folder of text files into one ResourceCollection<string>. The strings folder is found
 * under the given path, narrowed by a language's Locale when one is passed. Each file there is
 * read through the file system service, and the subclass parses every file's content into the same
 * collection.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Resources.Loader.Strings
{
    public abstract class ContentStringLoader : BaseStringLoader
    {
        private readonly Storage.IFileSystemService _filesystemService;
        private string _stringPath;


        protected abstract void ProcessAndAddToResources(Data.ResourceCollection<string> resources, string content);

        protected ContentStringLoader(Storage.IFileSystemService filesystemService)
        {
            _filesystemService = filesystemService;
        }


        public override Data.ResourceCollection<string> LoadResources(string path)
        {
            return GetResources(GetStringsPath(path));
        }

        public override Data.ResourceCollection<string> LoadResources(string path, Data.Language lang)
        {
            return GetResources(_filesystemService.GetItemPath(GetStringsPath(path), lang.Locale));
        }

        private Data.ResourceCollection<string> GetResources(string path)
        {
            var filesAtPath = _filesystemService.GetFilesFromPath(path);
            var resources = new Data.ResourceCollection<string>();
            // Files are read in the order the service returns them; both parsers shown use Add, so
            // a key present in two files throws.
            foreach (string fileContent in filesAtPath.Select(file => _filesystemService.ReadFile(file.Path)))
            {
                ProcessAndAddToResources(resources, fileContent);
            }

            return resources;
        }

        /// <summary>
        /// Gets the strings path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        private string GetStringsPath(string path)
        {
            // Computed from the first path seen and reused afterwards, so later calls with another
            // path still get the first strings folder.
            return _stringPath ?? (_stringPath = _filesystemService.GetItemPath(path, StringPath));
        }
    }
}

/*
 * Serializes objects to JSON with Newtonsoft.Json and moves the text through an
 * IFileSystemService, so the same code serves disk files, Unity resources or the encrypting
 * decorator. LoadAll lists the files under a folder and loads each one through the virtual Load,
 * so subclass overrides apply to every file.
 */
using System.IO;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Assets.BrareNia.Storage
{
    public class JsonStorage : StorageBase
    {
        private readonly IFileSystemService _filesystemService;

        public JsonStorage(IFileSystemService filesystemService)
        {
            _filesystemService = filesystemService;
        }

        public override T Load<T>(string path)
        {
            string json = _filesystemService.ReadFile(path);
            return JsonConvert.DeserializeObject<T>(json);
        }

        public override IEnumerable<T> LoadAll<T>(string path)
        {
            ICollection<StorageFile> files = _filesystemService.GetFilesFromPath(path);
            var loadedObjects = new List<T>();
            foreach (StorageFile f in files)
            {
                // An exception from any file ends LoadAll without returning a partial list.
                var o = Load<T>(f.Path);
                loadedObjects.Add(o);
            }
            return loadedObjects;
        }

        public override void Save<T>(T data, string path)
        {
            // The output is indented. Nothing is buffered, which is why Flush has no work to do.
            string json = JsonConvert.SerializeObject(data, Formatting.Indented);
            _filesystemService.WriteFile(json, path);
        }

        public override void Flush()
        {
        }

        public override void Delete(string path)
        {
            // Deletes through System.IO directly rather than through the file system service.
            File.Delete(path);
        }
    }
}

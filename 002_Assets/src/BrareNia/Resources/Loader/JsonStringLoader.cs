/*
 * Parses each file's content as a JSON array of Key/Value objects and adds every pair to the
 * collection shared by all files of one load. Because Add is used, a key repeated within one file
 * or across files throws and stops the load.
 */
using Assets.BrareNia.Resources.Data;
using Assets.BrareNia.Resources.Loader.Strings;
using Assets.BrareNia.Storage;
using Newtonsoft.Json;

namespace Assets.BrareNia.Resources.Loader
{
    public class JsonStringData
    {
        public string Key { get; set; }
        public string Value { get; set; }
        
    }

    public class JsonStringLoader : ContentStringLoader
    {
        public JsonStringLoader(IFileSystemService filesystemService) : base(filesystemService)
        {
        }

        protected override void ProcessAndAddToResources(ResourceCollection<string> resources, string content)
        {
            JsonStringData[] seriesInJson = JsonConvert.DeserializeObject<JsonStringData[]>(content);

            foreach (var itemInJson in seriesInJson)
            {
                resources.Add(itemInJson.Key, itemInJson.Value);        
            }
        }
    }
}

/*
 * Parses each file as key=value lines into the shared collection. Lines are split on newline
 * characters with empty ones dropped, and a line without '=' is skipped.
 */
using System;
using Assets.BrareNia.Resources.Data;
using Assets.BrareNia.Resources.Loader.Strings;
using Assets.BrareNia.Storage;

namespace Assets.BrareNia.Resources.Loader
{
    public class PropertyStringLoader : ContentStringLoader
    {
        public PropertyStringLoader(IFileSystemService filesystemService) : base(filesystemService)
        {
        }

        protected override void ProcessAndAddToResources(ResourceCollection<string> resources, string content)
        {
            var lines = content.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in lines)
            {
                var splitIndex = line.IndexOf('=');
                if (splitIndex < 0) continue;

                // The key is everything before the first '=', untrimmed, so the line 'title=A=B'
                // gives key 'title' and value 'A=B'. In values only, <br> becomes a newline and
                // carriage returns are removed.
                AddToResources(resources, line.Substring(0, splitIndex), 
                   line.Substring(splitIndex + 1, line.Length - splitIndex - 1).
                   Replace("<br>", "\n").Replace("\r", string.Empty));
            }
        }

        private void AddToResources(ResourceCollection<string> resources, string key, string value)
        {
            resources.Add(key, value);
        }
    }
}

/*
 * Read-only string storage over Unity Resources. Load returns the text of the TextAsset at Path,
 * LoadAll returns the texts of every TextAsset in the Path folder, and Save throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Storage
{
    public class TextAssetStorage : IDataStorage<string>
    {
        public TextAssetStorage(string path)
        {
            Path = path;
        }

        protected string Path { get; set; }


        #region IDataStorage<string> Members

        public string Load()
        {
            TextAsset data = UnityEngine.Resources.Load<TextAsset>(Path);
            // For a missing asset, Resources.Load returns null, so this line throws
            // NullReferenceException.
            return data.text;
        }

        public IEnumerable<string> LoadAll()
        {
            IEnumerable<TextAsset> assets = UnityEngine.Resources.LoadAll<TextAsset>(Path);
            // The assets are already loaded at this point; only the projection to text is
            // deferred.
            return assets.Select(t => t.text);
        }

        public void Save(string data)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

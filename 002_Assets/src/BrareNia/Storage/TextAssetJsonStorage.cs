/*
 * Reads TextAssets through TextAssetStorage and deserializes their text into T with
 * Newtonsoft.Json; saving is not supported.
 */
using Assets.BrareNia.Storage;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Assets.BrareNia.Storage
{
    public class TextAssetJsonStorage<T> : TextAssetStorage, IDataStorage<T>
    {
        public TextAssetJsonStorage(string path)
            : base(path)
        {
        }

        /// <summary>
        /// new hides the base Load rather than overriding it, so a reference typed as
        /// TextAssetStorage or IDataStorage&lt;string&gt; still gets raw text.
        /// </summary>
        public new T Load()
        {
            return JsonConvert.DeserializeObject<T>(base.Load());
        }

        public new IEnumerable<T> LoadAll()
        {
            // Parsing is deferred: it runs when the result is enumerated, and again on each
            // repeated enumeration.
            return base.LoadAll().Select(JsonConvert.DeserializeObject<T>);
        }

        #region IDataStorage<T> Members

        public void Save(T data)
        {
            throw new NotSupportedException();
        }

        #endregion
    }

}

/*
 * Leaves every storage operation abstract and implements IDisposable with a Dispose that only
 * calls Flush, so a storage used in a using block is flushed at the end.
 */
using System.Collections.Generic;

namespace Assets.BrareNia.Storage
{
    /// <summary>
    /// Base class for Serialization
    /// </summary>
    public abstract class StorageBase : IStorage
    {
        #region IStorage Members

        public abstract T Load<T>(string path);
        public abstract IEnumerable<T> LoadAll<T>(string path);
        public abstract void Save<T>(T data, string path);
        public abstract void Flush();
        public abstract void Delete(string path);

        #endregion

        #region IDisposable Members

        /// <summary>
        /// This is not virtual; subclasses change disposal behaviour through Flush.
        /// </summary>
        public void Dispose()
        {
            Flush();
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Assets.BrareNia.Storage
{
    public class GenericStorage<T>
    {
        protected string Path;
        private readonly IStorage _storage;

        public GenericStorage(string path, IStorage storage)
        {
            Path = path;
            _storage = storage;
        }

        public virtual T Load()
        {
            try
            {
                return _storage.Load<T>(Path);
            }
            catch (Exception e)
            {
                Debug.Log("Error Reading " + Path);
                return default(T);
            }
        }

        public IEnumerable<T> LoadAll()
        {
            try
            {
                return _storage.LoadAll<T>(Path);
            }
            catch (Exception e)
            {
                Debug.Log("Error Reading All " + Path);
                return null;
            }
        }

        public virtual void Save(T data)
        {
            try
            {
                _storage.Save(data, Path);
            }
            catch (Exception e)
            {
                Debug.Log("Error Saving " + Path);
            }
        }
    }

    public static class DataStorageExtensions
    {
        /// <summary>
        /// Flatten a IDataStorage whose LoadAll returns a IEnumerable of IEnumerable of T into IEnumerable of T
        /// </summary>
        public static IEnumerable<T> LoadAllFlatten<T>(this IDataStorage<IEnumerable<T>> storage)
        {
            return storage.LoadAll().SelectMany(m => m);
        }

        /// <summary>
        /// Flatten a IDataStorage whose LoadAll returns a IEnumerable of T arrays into IEnumerable of T
        /// </summary>
        public static IEnumerable<T> LoadAllFlatten<T>(this IDataStorage<T[]> storage)
        {
            return storage.LoadAll().SelectMany(m => m);
        }
    }
}

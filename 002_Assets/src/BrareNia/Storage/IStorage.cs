/*
 * Path-keyed store of typed items with load, load-all, save, delete and Flush. Because it is
 * IDisposable, its owner is expected to dispose it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Assets.BrareNia.Storage
{
    public interface IStorage : IDisposable
    {
        T Load<T>(string path);
        IEnumerable<T> LoadAll<T>(string path);
        void Save<T>(T data, string path);
        void Flush();
        void Delete(string path);
    }
}

/*
 * Typed storage of T that can load one item, load all items or save one item.
 */
using System.Collections;
using System.Collections.Generic;

namespace Assets.BrareNia.Storage
{
    public interface IDataStorage<T>
    {
        T Load();
        IEnumerable<T> LoadAll();
        void Save(T data);
    }
}

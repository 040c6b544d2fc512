/*
 * Roots the storage path under Unity's persistent data folder as persistentDataPath + "/" +
 * fileName.
 */
using UnityEngine;

namespace Assets.BrareNia.Storage
{
    public class ApplicationDataPathGenericStorage<T> : GenericStorage<T>
    {
        public ApplicationDataPathGenericStorage(string fileName, IStorage storage)
            : base(Application.persistentDataPath + "/" + fileName, storage)
        {
        }
    }
}

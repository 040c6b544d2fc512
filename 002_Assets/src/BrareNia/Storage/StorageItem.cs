/*
 * Pairs a name with a path and bases equality and hashing on Path alone, using case-sensitive
 * ordinal comparison. As a result, Distinct and hash sets treat items with the same path as one.
 */
using System;

namespace Assets.BrareNia.Storage
{
    public class StorageItem : IEquatable<StorageItem>
    {
        public string Name { get; set; }
        public string Path { get; set; }


        public bool Equals(StorageItem other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return string.Equals(Path, other.Path);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // This overload also requires the same runtime type. A StorageFile and a StorageFolder
            // with equal paths differ here, even though Equals(StorageItem) calls them equal.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((StorageItem)obj);
        }

        public override int GetHashCode()
        {
            // A null Path hashes to 0, consistent with string.Equals treating two null paths as
            // equal.
            return Path != null ? Path.GetHashCode() : 0;
        }
    }
}

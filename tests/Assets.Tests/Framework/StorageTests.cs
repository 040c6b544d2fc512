/*
 * Round-trips a two-property record through ApplicationDataPathGenericStorage in two formats,
 * plain JSON and encrypting JSON, and each test writes into a fresh temporary folder set as
 * Application.persistentDataPath. Saving and loading use separate storage instances, so what a
 * load returns comes from the file on disk and not from any state kept in an instance.
 */
using System;
using System.IO;
using Assets.BrareNia.Storage;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Assets.Tests.Framework
{
    public class StorageTests : IDisposable
    {
        public class SavedData
        {
            public string Name { get; set; }
            public int Score { get; set; }
        }

        /// <summary>
        /// A GUID makes the folder unique to each test instance, so tests never read each other's
        /// files, and Dispose deletes it recursively.
        /// </summary>
        private readonly string _folder;

        public StorageTests()
        {
            _folder = Path.Combine(Path.GetTempPath(), "storage-" + Guid.NewGuid().ToString("N"));
            // Both storage formats resolve "data.dat" under this path, which is why the tests look
            // for the file inside _folder.
            Application.persistentDataPath = _folder;
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private static ApplicationDataPathGenericStorage<SavedData> Storage(IStorage storage)
        {
            return new ApplicationDataPathGenericStorage<SavedData>("data.dat", storage);
        }

        [Fact]
        public void JsonStorage_SavesUnderPersistentDataPathAndLoadsBack()
        {
            Storage(new JsonStorage(new FileSystemService())).Save(new SavedData { Name = "Ann", Score = 7 });

            var loaded = Storage(new JsonStorage(new FileSystemService())).Load();

            Assert.True(File.Exists(Path.Combine(_folder, "data.dat")));
            Assert.Equal("Ann", loaded.Name);
            Assert.Equal(7, loaded.Score);
        }

        [Fact]
        public void CryptoJsonStorage_WritesCipherTextAndLoadsBack()
        {
            Storage(new CryptoJsonStorage(new FileSystemService())).Save(new SavedData { Name = "Ann", Score = 7 });

            var raw = File.ReadAllText(Path.Combine(_folder, "data.dat"));
            var loaded = Storage(new CryptoJsonStorage(new FileSystemService())).Load();

            Assert.DoesNotContain("Ann", raw);
            // The raw text must neither contain the name nor parse as JSON, which shows the
            // content was transformed and not just reformatted.
            Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<SavedData>(raw));
            Assert.Equal("Ann", loaded.Name);
            Assert.Equal(7, loaded.Score);
        }

        [Fact]
        public void CryptoJsonStorage_LoadsPlainJsonFile()
        {
            // Plain JSON is written before any crypto save, to check that CryptoJsonStorage also
            // reads content that was never encrypted.
            File.WriteAllText(Path.Combine(_folder, "data.dat"), "{\"Name\":\"Bob\",\"Score\":3}");

            var loaded = Storage(new CryptoJsonStorage(new FileSystemService())).Load();

            Assert.Equal("Bob", loaded.Name);
            Assert.Equal(3, loaded.Score);
        }

        [Fact]
        public void Load_MissingFile_GivesNull()
        {
            // Nothing was saved in this fresh folder, so the load meets a missing file.
            Assert.Null(Storage(new JsonStorage(new FileSystemService())).Load());
        }
    }
}

/*
 * Stores objects as JSON that is DES-encrypted and Base64-encoded in the underlying files. The
 * base JsonStorage is built over a private decorator that encrypts on WriteFile and decrypts on
 * ReadFile, while listing and path calls pass straight through. Load also keeps the undecorated
 * service and, when the encrypted read or its parse throws, reads the same path as plain JSON.
 * JsonStorage.LoadAll calls the virtual Load, so this fallback also applies to each listed file.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace Assets.BrareNia.Storage
{
    public class CryptoJsonStorage : JsonStorage, ICryptoStorage
    {
        /// <summary>
        /// The undecorated service, used only by the plain-text fallback in Load.
        /// </summary>
        private readonly IFileSystemService _filesystemService;

        public CryptoJsonStorage(IFileSystemService filesystemService)
            : base(new CryptoFileSystemService(filesystemService))
        {
            _filesystemService = filesystemService;
        }

        public override T Load<T>(string path)
        {
            try
            {
                return base.Load<T>(path);
            }
            catch (Exception e)
            {
                // A file that is not Base64, or does not decrypt, ends up here. An exception from
                // this second attempt is not caught and reaches the caller.
                return JsonConvert.DeserializeObject<T>(_filesystemService.ReadFile(path));
            }
        }

        private class CryptoFileSystemService : IFileSystemService
        {
            private readonly IFileSystemService _filesystemService;
            /// <summary>
            /// Key and IV are static and shared by Crypt and Decrypt, so reading a file back needs
            /// the same bytes that wrote it.
            /// </summary>
            private static byte[] key = Encoding.ASCII.GetBytes("KEY_HERE");
            private static byte[] iv = Encoding.ASCII.GetBytes("IV__HERE");

            public CryptoFileSystemService(IFileSystemService filesystemService)
            {
                _filesystemService = filesystemService;
            }

            #region Decorated methods

            public ICollection<StorageFolder> GetFoldersFromPath(string path)
            {
                return _filesystemService.GetFoldersFromPath(path);
            }

            public ICollection<StorageFile> GetFilesFromPath(string path)
            {
                return _filesystemService.GetFilesFromPath(path);
            }

            public string ReadFile(string filePath)
            {
                return Decrypt(_filesystemService.ReadFile(filePath));
            }

            public void WriteFile(string content, string filePath)
            {
                _filesystemService.WriteFile(Crypt(content), filePath);
            }

            public string GetItemPath(string path, string itemName)
            {
                return _filesystemService.GetItemPath(path, itemName);
            }

            #endregion

            public static string Crypt(string text)
            {
                SymmetricAlgorithm algorithm = DES.Create();
                ICryptoTransform transform = algorithm.CreateEncryptor(key, iv);
                // The text is taken as UTF-16 bytes before encryption, and Decrypt uses the same
                // encoding to restore it.
                byte[] inputbuffer = Encoding.Unicode.GetBytes(text);
                // TransformFinalBlock encrypts the whole buffer in one call, adding the padding of
                // the algorithm's default mode.
                byte[] outputBuffer = transform.TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
                return Convert.ToBase64String(outputBuffer);
            }

            public static string Decrypt(string text)
            {
                SymmetricAlgorithm algorithm = DES.Create();
                ICryptoTransform transform = algorithm.CreateDecryptor(key, iv);
                // Content that is not Base64 throws FormatException here, which Load catches
                // before trying the plain-text read.
                byte[] inputbuffer = Convert.FromBase64String(text);
                byte[] outputBuffer = transform.TransformFinalBlock(inputbuffer, 0, inputbuffer.Length);
                return Encoding.Unicode.GetString(outputBuffer);
            }
        }
    }
}

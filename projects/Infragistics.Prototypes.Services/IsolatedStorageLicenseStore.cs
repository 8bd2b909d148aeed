/*
 * Keeps a license blob as one named file in the per-user, per-application isolated storage. Every
 * member opens a fresh store through GetIsolatedStorageFile and disposes it at the end of the
 * call, so no handle is held between calls and the file name is the only state. WriteAllBytes uses
 * FileMode.Create, so an existing file is truncated and replaced rather than appended to.
 * ReadAllBytes copies the whole file into memory and returns it as one array.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class IsolatedStorageLicenseStore : ILicenseStore
    {
        private readonly string _fileName;

        public IsolatedStorageLicenseStore(string fileName)
        {
            _fileName = fileName;
        }

        #region Implementation of ILicenseStore

        public bool Exists
        {
            get
            {
                using (var file = GetIsolatedStorageFile())
                {
                    return file.FileExists(_fileName);
                }
            }
        }

        public bool IsEnabled
        {
            get
            {
                // Reports whether isolated storage is available at all; it says nothing about
                // whether this particular file exists.
                return IsolatedStorageFile.IsEnabled;
            }
        }

        public void Delete()
        {
            using (var file = GetIsolatedStorageFile())
            {
                file.DeleteFile(_fileName);
            }
        }

        public void WriteAllBytes(byte[] bytes)
        {
            using (var file = GetIsolatedStorageFile())
            {
                using (var stream = file.OpenFile(_fileName, FileMode.Create))
                {
                    stream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        public byte[] ReadAllBytes()
        {
            using (var file = GetIsolatedStorageFile())
            {
                // FileMode.Open throws when the file is missing, so check Exists before reading.
                using (var stream = file.OpenFile(_fileName, FileMode.Open))
                {
                    using (var destination = new MemoryStream())
                    {
                        stream.CopyTo(destination);
                        return destination.ToArray();
                    }
                }
            }
        }

        #endregion

        private IsolatedStorageFile GetIsolatedStorageFile()
        {
            return IsolatedStorageFile.GetUserStoreForApplication();
        }
    }
}

/*
 * Implements ILicenseStore as one named file in the per-user, per-application isolated storage.
 * Each member opens its own store handle and disposes it before returning, so no handle or stream
 * is kept between calls.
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

        public bool Exists
        {
            get
            {
                using (var iso = GetIsolatedStorageFile())
                {
                    return iso.FileExists(_fileName);
                }
            }
        }

        public bool IsEnabled
        {
            // Reflects the platform-wide isolated storage switch; FileInstallationKeyStorage skips
            // loading its values when this is false.
            get { return IsolatedStorageFile.IsEnabled; }
        }

        public void Delete()
        {
            using (var iso = GetIsolatedStorageFile())
            {
                iso.DeleteFile(_fileName);
            }
        }

        public void WriteAllBytes(byte[] bytes)
        {
            using (var iso = GetIsolatedStorageFile())
            using (var isf = iso.OpenFile(_fileName, FileMode.Create))
            {
                isf.Write(bytes, 0, bytes.Length);
            }         
        }

        public byte[] ReadAllBytes()
        {
            using (var iso = GetIsolatedStorageFile())
            using (var isfs = iso.OpenFile(_fileName, FileMode.Open))
            {
                var result = new MemoryStream();
                isfs.CopyTo(result);
                return result.ToArray();
            }
        }

        private IsolatedStorageFile GetIsolatedStorageFile()
        {
            return IsolatedStorageFile.GetUserStoreForApplication();
        }
    }
}

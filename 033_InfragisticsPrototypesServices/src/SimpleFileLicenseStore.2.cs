/*
 * Implements ILicenseStore as one plain file on disk, using the File methods directly. The
 * constructor creates the missing parent folder so the first write can succeed.
 */
using System.IO;
using Infragistics.Prototypes.Activation;

namespace Infragistics.Prototypes.Services
{
    public class SimpleFileLicenseStore : ILicenseStore
    {
        private readonly string _fileName;

        public SimpleFileLicenseStore(string fileName)
        {
            _fileName = fileName;
            // Folder creation only happens when the file is not there yet.
            if (!Exists)
            {
                var dirName = Path.GetDirectoryName(fileName);
                // A bare file name has no directory part, so nothing is created and the file sits
                // in the working directory.
                if (!string.IsNullOrWhiteSpace(dirName))
                {
                    if (!Directory.Exists(dirName))
                        Directory.CreateDirectory(dirName);
                }
            }
        }

        public bool Exists
        {
            get
            {
                return File.Exists(_fileName);
            }
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public void WriteAllBytes(byte[] bytes)
        {
            // Overwrites the whole file, creating it if needed.
            File.WriteAllBytes(_fileName, bytes);
        }

        public byte[] ReadAllBytes()
        {
            // Throws when the file is missing, so callers check Exists first.
            return File.ReadAllBytes(_fileName);
        }

        public void Delete()
        {
            // File.Delete does not throw when the file is already gone.
            File.Delete(_fileName);
        }
    }
}

/*
 * Keeps a license blob in a plain file at the given path, reading and writing the whole file at
 * once through System.IO.File. When the file does not exist yet, the constructor creates its
 * parent directory, so the first WriteAllBytes does not fail on a missing folder.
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
            if (!Exists)
            {
                var directoryPath = Path.GetDirectoryName(fileName);
                // A bare file name has no directory part, so nothing is created and the file lands
                // in the current directory.
                if (!string.IsNullOrWhiteSpace(directoryPath) && !Directory.Exists(directoryPath))
                {
                    Directory.CreateDirectory(directoryPath);
                }
            }
        }

        public bool Exists
        {
            get { return File.Exists(_fileName); }
        }

        public bool IsEnabled
        {
            get { return true; }
        }

        public void WriteAllBytes(byte[] bytes)
        {
            File.WriteAllBytes(_fileName, bytes);
        }

        public byte[] ReadAllBytes()
        {
            // Throws if the file is absent; check Exists first.
            return File.ReadAllBytes(_fileName);
        }

        public void Delete()
        {
            File.Delete(_fileName);
        }
    }
}

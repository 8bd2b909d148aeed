/*
 * Names a fixed set of file kinds as a value type that carries nothing but an extension string.
 * Equality and hashing use only that string, compared with ordinal, case-sensitive ==.
 * default(FileType) has a null extension, equals only other default values, and hashes to 0.
 */
namespace Infragistics.Prototypes.Model.Files
{
    public struct FileType
    {
        public static readonly FileType View = new FileType(".d");
        public static readonly FileType CustomControl = new FileType(".cc");
        public static readonly FileType Flow = new FileType(".f");
        public static readonly FileType Share = new FileType(".s");
        public static readonly FileType SharedDesign = new FileType(".x");

        private readonly string _extension;

        private FileType(string extension)
        {
            _extension = extension;
        }

        public string Extension { get { return _extension; } }

        public static bool operator ==(FileType value1, FileType value2)
        {
            // Two FileTypes are equal exactly when their extension strings are equal, so ".D" and
            // ".d" differ.
            return value1._extension == value2._extension;
        }

        public static bool operator !=(FileType value1, FileType value2)
        {
            return !(value1 == value2);
        }

        /// object.Equals override
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            // Boxed values of other types are never equal, even if they wrap the same string.
            return obj is FileType && (FileType)obj == this;
        }

        /// object.GetHashCode override
        public override int GetHashCode()
        {
            int hash = 0;
            // A null extension, as in default(FileType), hashes to 0, which keeps the hash
            // consistent with == for default values.
            if (this._extension != null)
            {
                hash += this._extension.GetHashCode();
            }
            return hash;
        }
    }
}

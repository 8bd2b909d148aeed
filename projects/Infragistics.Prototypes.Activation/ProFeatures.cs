/*
 * Unrestricted feature set in which every capability check returns true. The only real logic is
 * the version comparison, which uses the major number of the version passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Infragistics.Prototypes.Activation
{
    internal class ProFeatures : IFeatures
    {
        private readonly string _majorVersionString;
        private readonly int _majorVersion;

        public ProFeatures(Version version)
        {
            // Only the major part is kept, and the invariant culture fixes its text form; for
            // example, version 5.2 gives "5".
            _majorVersion = version.Major;
            _majorVersionString = _majorVersion.ToString(CultureInfo.InvariantCulture);
        }

        public bool SupportBootstrapContainer()
        {
            return true;
        }

        public bool SupportsDevice(string id)
        {
            return true;
        }

        public bool SupportsIconCategory(string categoryName)
        {
            return true;
        }

        public bool SupportsPdfExporting()
        {
            return true;
        }
        public bool SupportsControl(string controlName)
        {
            return true;
        }

        public bool SupportsScreenParts()
        {
            return true;
        }

        public bool IsFull()
        {
            return true;
        }

        public bool SupportsChromes()
        {
            return true;
        }

        public bool SupportsInputKinds(IEnumerable<string> inputKinds)
        {
            return true;
        }

        public bool IsOlderMajorVersion(string version)
        {
            // Convert.ToInt64 needs the whole string to be an integer, so "4.1" or "" throw and
            // land in the catch, while a null string converts to 0 and therefore counts as older.
            // Example: with major 5, "4" gives true and "5" gives false.
            try
            {
                // Note: If version cannot be converted, treat it as current, which is not older, 
                // so this command is executable.
                var majorVersion = Convert.ToInt64(version);
                return majorVersion < _majorVersion;
            }
            catch
            {
                return false;
            }
        }

        public string GetMajorVersion()
        {
            return _majorVersionString;
        }

        public bool SupportsRulers()
        {
            return true;
        }
    }
}

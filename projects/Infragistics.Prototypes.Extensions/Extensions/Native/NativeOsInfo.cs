using System;

namespace Infragistics.Prototypes.Extensions.Native
{
    /// <summary>
    /// The operating system the application runs on, as shown in Help/About.
    /// </summary>
    public static class NativeOsInfo
    {
        public enum ProcessorArchitecture
        {
            Unknown,
            x86,
            x64,
            IA64,
            Bit32 = x86,
            Bit64 = x64,
            Itanium64 = IA64
        }

        /// <summary>"Windows" with its version name, or "unknown" on other systems.</summary>
        public static string Name
        {
            get
            {
                var os = Environment.OSVersion;
                if (os.Platform != PlatformID.Win32NT)
                    return "unknown";
                var v = os.Version;
                if (v.Major == 5)
                    return v.Minor == 0 ? "Windows 2000" : "Windows XP";
                if (v.Major == 6)
                    return v.Minor == 0 ? "Windows Vista" : v.Minor == 1 ? "Windows 7" : v.Minor == 2 ? "Windows 8" : "Windows 8.1";
                return v.Major >= 10 ? "Windows 10" : "Windows";
            }
        }

        /// <summary>The edition; the version number stands for it.</summary>
        public static string Edition
        {
            get { return Environment.OSVersion.Version.ToString(); }
        }

        public static string ServicePack
        {
            get { return Environment.OSVersion.ServicePack; }
        }

        public static ProcessorArchitecture ProcessorBits
        {
            get { return Environment.Is64BitOperatingSystem ? ProcessorArchitecture.x64 : ProcessorArchitecture.x86; }
        }
    }
}

// Stands in for Silverlight's System.Runtime.InteropServices.Automation.AutomationFactory (COM automation for elevated out-of-browser applications).
namespace System.Runtime.InteropServices.Automation
{
    public static class AutomationFactory
    {
        /// <summary>COM automation is there only where the platform registers COM classes (Windows).</summary>
        public static bool IsAvailable
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>Creates the COM object registered under a ProgID, for late-bound calls.</summary>
        public static dynamic CreateObject(string progID)
        {
            var type = IsAvailable ? Type.GetTypeFromProgID(progID) : null;
            if (type == null) throw new Exception("No automation server is registered as " + progID + ".");
            return Activator.CreateInstance(type);
        }
    }
}

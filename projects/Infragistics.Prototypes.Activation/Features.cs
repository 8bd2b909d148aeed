/*
 * Each static switch forwards its query to one IFeatures instance held in a private static field.
 * The instance is installed through SetCurrent from within the assembly. Every forwarding member
 * dereferences that instance, so SetCurrent must run before any of them is called, or a
 * NullReferenceException results. SupportNestedScreenParts is the only switch that does not
 * consult the instance, and it always answers true.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Activation
{
    /// <summary>
    /// Provides access to license based feature switches.
    /// </summary>
    public static class Features
    {
        private static IFeatures _Features;

        private static IFeatures Current
        {
            get { return _Features; }
        }

        public static string GetMajorVersion()
        {
            return Current.GetMajorVersion();
        }

        public static bool IsOlderMajorVersion(string version)
        {
            return Current.IsOlderMajorVersion(version);
        }

        public static bool SupportNestedScreenParts()
        {
            return true;
        }

        public static bool SupportBootstrapContainer()
        {
            return Current.SupportBootstrapContainer();
        }

        public static bool SupportsChromes()
        {
            return Current.SupportsChromes();
        }

        public static bool SupportsDevice(string id)
        {
            return Current.SupportsDevice(id);
        }

        public static bool SupportsScreenParts()
        {
            return Current.SupportsScreenParts();
        }

        public static bool SupportsIconCategory(string categoryName)
        {
            return Current.SupportsIconCategory(categoryName);
        }

        public static bool SupportsPdfExporting()
        {
            return Current.SupportsPdfExporting();
        }

        public static bool SupportsControl(string controlName)
        {
            return Current.SupportsControl(controlName);
        }

        public static bool SupportsRulers()
        {
            return Current.SupportsRulers();
        }

        public static bool IsFull()
        {
            return Current.IsFull();
        }

        /// <summary>
        /// The whole collection of kinds is passed on in one call to SupportsInputKinds and
        /// answered with a single value, not one per kind.
        /// </summary>
        public static bool SupportsInputKind(IEnumerable<string> inputKinds)
        {
            return Current.SupportsInputKinds(inputKinds);
        }

        /// <summary>
        /// Replaces the instance for every later call. Passing null returns the class to the state
        /// in which the forwarding members throw.
        /// </summary>
        internal static void SetCurrent(IFeatures features)
        {
            _Features = features;
        }
    }
}

/*
 * Restricted feature set, chosen by Module when the license manager reports the product as free.
 * Most checks simply return false. Control names are filtered by namespace prefix, so iOS controls
 * are refused, and so is every Bootstrap control except the container type.
 */
using System;

namespace Infragistics.Prototypes.Activation
{
    internal class LiteFeatures : IFeatures
    {
        private const string IosControlsNamespace = "Infragistics.Prototypes.IOS.Model";
        private const string ScreenPartInstanceType = "Infragistics.Prototypes.Model.Views.ScreenPartInstance";
        private const string BootstrapNamespace = "Infragistics.Prototypes.Model.Views.Controls.Bootstrap";
        private const string BootstrapContainerType = "Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapContainer";

        public bool SupportsDevice(string id)
        {
            // Only the device id "none" is allowed; any other id, null included, is refused.
            return id == "none";
        }

        public bool SupportBootstrapContainer()
        {
            return false;
        }

        public bool SupportsIconCategory(string categoryName)
        {
            // The comparison ignores case, so "iOS" or "IOS" are refused as well; a null name is
            // not equal to "ios" and is therefore allowed.
            return !string.Equals(categoryName, "ios", StringComparison.OrdinalIgnoreCase);
        }

        public bool SupportsPdfExporting()
        {
            return false;
        }

        public bool SupportsControl(string controlName)
        {
            // Screen part instances are decided by SupportsScreenParts, not by the namespace rules
            // below.
            if (controlName == ScreenPartInstanceType)
                return SupportsScreenParts();

            // Example: a name under the iOS model namespace is refused, while the Bootstrap
            // container type itself passes.
            return !controlName.StartsWith(IosControlsNamespace) && !IsBootstrapControl(controlName);
        }

        private bool IsBootstrapControl(string controlName)
        {
            // exclude bootstrap container type since we should be able to build a file with just the container
            return controlName.StartsWith(BootstrapNamespace) && controlName != BootstrapContainerType;
        }

        public bool SupportsScreenParts()
        {
            return false;
        }

        public bool IsFull()
        {
            return false;
        }

        public bool SupportsChromes()
        {
            return false;
        }

        public bool SupportsInputKinds(System.Collections.Generic.IEnumerable<string> inputKinds)
        {
            // Only a list of exactly one entry, "Touch", is refused; an empty list, or Touch
            // together with another kind, is allowed.
            var list = System.Linq.Enumerable.ToList(inputKinds);
            return !(list.Count == 1 && list[0] == "Touch");
        }

        public bool IsOlderMajorVersion(string version)
        {
            return false;
        }

        public string GetMajorVersion()
        {
            return "1";
        }

        public bool SupportsRulers()
        {
            return false;
        }
    }
}

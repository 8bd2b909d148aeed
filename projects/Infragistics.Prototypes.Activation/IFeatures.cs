/*
 * Feature gate for what the running edition allows, such as devices, icon categories, controls,
 * exporting, input kinds and version checks; Module installs one implementation as current.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Activation
{
    internal interface IFeatures
    {
        bool SupportsDevice(string id);
        bool SupportsIconCategory(string categoryName);
        bool SupportsPdfExporting();
        bool SupportsControl(string controlName);
        bool SupportsScreenParts();
        bool IsFull();
        bool SupportsChromes();
        bool SupportsInputKinds(IEnumerable<string> inputKinds);
        bool IsOlderMajorVersion(string version);
        string GetMajorVersion();

        bool SupportBootstrapContainer();
        bool SupportsRulers();
    }
}

/*
 * Sets the assembly's version, description, product and title attributes from the constants in
 * AssemblyRef, marks the assembly CLS compliant with a neutral resource language, and provides
 * SRExporter.GetString, which passes a resource name straight to the global SR.GetString lookup.
 */
using System;
using System.Reflection;

[assembly: System.Reflection.AssemblyVersion("13.2.20132.2136")]
[assembly: System.Reflection.AssemblyFileVersion("13.2.20132.2136")]
[assembly: System.Reflection.AssemblyInformationalVersion("Version=13.2.20132.2136")]
[assembly: System.Reflection.AssemblyDescriptionAttribute(AssemblyRef.AssemblyDescriptionBase + AssemblyRef.ProductTitleSuffix)]
[assembly: System.Reflection.AssemblyProductAttribute(AssemblyRef.AssemblyProduct)]
[assembly: System.Reflection.AssemblyTitleAttribute(AssemblyRef.AssemblyName + AssemblyRef.ProductTitleSuffix)]

[assembly: System.CLSCompliant(true)]
[assembly: System.Resources.NeutralResourcesLanguage("en-US")]

[assembly: System.Security.AllowPartiallyTrustedCallersAttribute()]

internal class AssemblyRef
{
    internal const string AssemblyName = "RalmeFen.Controls.Grids.ExcelExporter.v13.2";
    internal const string AssemblyProduct = "Infragistics Ultimate";
    internal const string AssemblyDescriptionBase = "Grid Excel Exporter Component for Silverlight";
    /// <summary>
    /// Appended to both the description and the title attributes; because it is empty, they equal
    /// the base strings.
    /// </summary>
    internal const string ProductTitleSuffix = "";
}

namespace Infragistics.Controls.Grids{
    internal class SRExporter
    {
        #region MethodsPublic

        public static string GetString(string resourceName)
        {
            // Performs no lookup of its own, so missing-resource behavior is whatever SR.GetString
            // does.
            return global::SR.GetString(resourceName);
        }

        #endregion //MethodsPublic

    }

}

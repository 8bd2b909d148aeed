/*
 * Sets the assembly version and holds a constant assembly description string.
 */
using System.Reflection;

[assembly: AssemblyVersion("12.1.20121.2046")]

internal static class EngineAssemblyRef
{
    internal const string AssemblyDescriptionBase = "Reporting PDF Exporting for Silverlight";
}

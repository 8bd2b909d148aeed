using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows;

[assembly: AssemblyTitle("Infragistics Indigo UX Prototyping")]
[assembly: AssemblyProduct("Infragistics Indigo UX Prototyping")]
[assembly: AssemblyCopyright("Copyright © Infragistics.")]
[assembly: AssemblyDescription("Infragistics.Prototypes.Shell")]

[assembly: AssemblyVersion("2.0.0.176")]
[assembly: AssemblyFileVersion("12.2.20122.2287")]

[assembly: CLSCompliant(true)]

[assembly: InternalsVisibleTo("DebugAppRunner")]
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Shell.Test")]

[assembly: ComVisible(false)]

// The controls' default templates are in themes/generic.xaml of this assembly (WPF looks there only when told).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

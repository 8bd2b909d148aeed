using System.Runtime.CompilerServices;
using System.Windows;

// The dev tools' DevServices reach the active designer's services through ViewDesigner.DesignerControl (internal);
// the shell's ShellServices reads the view designer's resource strings (SR, internal members).
[assembly: InternalsVisibleTo("Infragistics.Prototypes.DevTools")]
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Shell")]

// The controls' default templates are in themes/generic.xaml of this assembly (WPF looks there only when told).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

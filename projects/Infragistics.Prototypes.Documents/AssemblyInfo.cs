using System.Runtime.CompilerServices;
using System.Windows;

// 053 DevServices reaches the active designer's services through ViewDesigner.DesignerControl (internal);
// 034 ShellServices reads 022's resource strings (SR, internal members).
[assembly: InternalsVisibleTo("Infragistics.Prototypes.DevTools")]
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Shell")]

// The controls' default templates are in themes/generic.xaml of this assembly (WPF looks there only when told).
[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

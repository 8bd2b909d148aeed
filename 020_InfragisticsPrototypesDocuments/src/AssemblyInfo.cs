using System.Runtime.CompilerServices;

// 053 DevServices reaches the active designer's services through ViewDesigner.DesignerControl (internal);
// 034 ShellServices reads 022's resource strings (SR, internal members).
[assembly: InternalsVisibleTo("Infragistics.Prototypes.DevTools")]
[assembly: InternalsVisibleTo("Infragistics.Prototypes.Shell")]

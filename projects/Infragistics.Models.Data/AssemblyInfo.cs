using System.Runtime.CompilerServices;

// The renderer of Infragistics.Models.Presentation updates model dependencies (DataObject.UpdateDependencies).
[assembly: InternalsVisibleTo("Infragistics.Models.Presentation")]

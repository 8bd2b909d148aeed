using System.Reflection;
using Infragistics.Models.Data;

[assembly: AssemblyTitle("Infragistics.Prototypes.Model.Flows")]
[assembly: AssemblyProduct("Infragistics.Prototypes.Model.Flows")]

// The XML namespace that the flow documents and their migrations (Flow0To1, Flow1To2) name.
[assembly: DataXmlnsDefinition("http://prototypes.infragistics.com/flows", "Infragistics.Prototypes.Model.Flows")]

using System.Reflection;
using Infragistics.Models.Data;

[assembly: AssemblyTitle("Infragistics.Prototypes.Model")]
[assembly: AssemblyProduct("Infragistics.Prototypes.Model")]

// The XML namespace that the documents (projects, user roots) and their migrations name.
[assembly: DataXmlnsDefinition("http://prototypes.infragistics.com/", "Infragistics.Prototypes.Model")]
[assembly: DataXmlnsDefinition("http://prototypes.infragistics.com/", "Infragistics.Prototypes.Model.Files")]

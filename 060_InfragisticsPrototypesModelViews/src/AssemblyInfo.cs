using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using Infragistics;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;

// General Information about an assembly is controlled through the following
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Infragistics.Prototypes.Model.Views")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Infragistics")]
[assembly: AssemblyProduct("Infragistics.Prototypes.Model.Views")]
[assembly: AssemblyCopyright("")]
[assembly: AssemblyTrademark("")]
[assembly: AssemblyCulture("")]

[assembly: Infragistics.LocalizationAttribute(IsBuildTimeLocalization = false, BuildCultures = "", DefaultCulture = "")]

[assembly: System.Resources.NeutralResourcesLanguage( "en-US" )]
[assembly: DataModelAttribute()]



// Setting ComVisible to false makes the types in this assembly not visible
// to COM components.  If you need to access a type in this assembly from
// COM, set the ComVisible attribute to true on that type.
[assembly: ComVisible(false)]

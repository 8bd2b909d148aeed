using System.Dynamic;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model.Services;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Platforms
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public enum DeviceOrientation
    {
		None,
		Portrait,
		Landscape,
    }
}

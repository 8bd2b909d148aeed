using System.Dynamic;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
#pragma warning disable 1591

namespace Infragistics.Prototypes.Model.Design
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public enum ClipToParentOption
    {
		None,
		Clip,
		NoClip,
    }
}

/*
 * Design-time settings for a control. These four are plain auto-properties in fields and are not
 * registered as data properties in this part of the class.
 */
namespace Infragistics.Prototypes.Model.Views.Design
{
    using System;
    using System.CodeDom.Compiler;

    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    using Infragistics.Prototypes.Model.Data.Commands;

    using Infragistics.Prototypes.Model.Views.Data.Commands;

    public partial class ControlDesignMetadata : Prototypes.Model.Design.DesignMetadata
    {
        public ControlCategory Category { get; set; }
        public bool SupportsResponsive { get; set; }
        public int Index { get; set; }
        public bool IsSelectableAcrossEditMode { get; set; }
    }
}

/*
 * Editable property for the Bounds of a DataObject, built by passing the given name and the
 * BoundsHelper.GetBounds and SetBounds methods to the DelegateEditableProperty base.
 */
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class BoundsEditableProperty : DelegateEditableProperty<DataObject, Bounds>
    {
        public BoundsEditableProperty(string name)
            : base(name, BoundsHelper.GetBounds, BoundsHelper.SetBounds)
        {
        }
    }
}

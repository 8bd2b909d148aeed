/*
 * Exposes an element's Bounds as an editable property whose getter and setter are delegates to
 * BoundsHelper, and keeps it out of editing when several elements are selected together.
 */
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public class BoundsEditableProperty : DelegateEditableProperty<DataObject, Bounds>
    {
        #region Constructors

        public BoundsEditableProperty(string name)
            : base(name,
            element => BoundsHelper.GetBounds(element, false),
            BoundsHelper.SetBounds)
        {
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Indicates whether the property can be edited on multiple elements (simultaneously).
        /// </summary>
        public override bool BrowsableWhenMultiple
        {
            // Returning false means this property is not offered for multi-element editing, so
            // bounds are set on one element at a time.
            get { return false; }
        }

        #endregion Overrides
    }
}

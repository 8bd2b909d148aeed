using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    /// <summary>
    /// Represents the callback for inserting a control.
    /// </summary>
    /// <param name="control">The control to insert.</param>
    /// <param name="select">Whether to select the newly inserted control.</param>
    /// <param name="resetLastInsertedPosition">Whether to reset the last inserted position.</param>
    public delegate void InsertControlDelegate(Control control, bool select, bool resetLastInsertedPosition);
}

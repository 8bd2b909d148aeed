/*
 * Declares the callback shape for inserting a control, with flags for selecting it and using a new
 * area.
 */
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public delegate void InsertControlDelegate(Control control, bool select, bool insertInNewArea);
}

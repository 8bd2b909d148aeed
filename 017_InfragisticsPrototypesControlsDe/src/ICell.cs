using System;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// A cell for a cell manager to point to.
    /// </summary>
    public interface ICell
    {
        /// <summary>
        /// Gets the bounds of the cell, in the parent's coordinate system.
        /// </summary>
        Rect Bounds
        {
            // The rectangle is relative to the parent, not the root, so callers need to convert it
            // before comparing it with mouse positions.
            get;
        }

        /// <summary>
        /// Indicates whether the cell manager should begin editing contents when the enter or F2 key is pressed.
        /// </summary>
        bool ShouldEditContentOnEnter
        {
            get;
        }

		/// <summary>
		/// Gets the type of editor to use to edit this cell.
		/// </summary>
		EditorType EditorType
		{
			get;
		}

        /// <summary>
        /// Gets the editor for this cell.
        /// </summary>
        /// <param name="doTx">A method to execute transaction.</param>
        IInlineEditor GetEditor(Action<string, Action> doTx);

        /// <summary>
        /// Fires when the bounds of the cell change.
        /// </summary>
        event EventHandler BoundsChanged;
    }
}

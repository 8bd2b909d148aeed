using System;
using System.Windows.Input;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Defines a class that encapsulates event data for the property editor moved events
    /// </summary>
    public class EditorMoveEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the mouse event args.
        /// </summary>
        /// <value>The mouse event args.</value>
        public MouseEventArgs MouseArgs
        { get; set; }

        /// <summary>
        /// Gets or sets the move x.
        /// </summary>
        /// <value>The move x.</value>
        public double MoveX
        { get; set; }

        /// <summary>
        /// Gets or sets the move y.
        /// </summary>
        /// <value>The move y.</value>
        public double MoveY
        { get; set; }

    }
}

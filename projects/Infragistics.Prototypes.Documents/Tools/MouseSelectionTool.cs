/*
 * A tool that carries the starting positions and selection mode of a mouse selection and runs
 * MouseSelectionTask.
 */
using System.Windows;
using Infragistics.Designers.Tools;
using Infragistics.Prototypes.Documents.Toolbars;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Tools
{
    public class MouseSelectionTool : Tool
    {
        public bool KeepCurrentSelection { get; private set; }

        public Point GesturePosition { get; private set; }

        public Point MousePositionWhenActivated { get; private set; }

        /// <summary>
        /// All three values are set only here, so they stay fixed for the tool's lifetime.
        /// </summary>
        public MouseSelectionTool(Point mousePositionWhenActivated, Point gesturePosition, bool keepCurrentSelection)
        {
            AddTask(typeof(MouseSelectionTask));
            MousePositionWhenActivated = mousePositionWhenActivated;
            this.KeepCurrentSelection = keepCurrentSelection;
            this.GesturePosition = gesturePosition;
        }
    }
}

using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views
{
    /// <summary>
    /// A <see cref="VisualStructureBuilder"/> that has an anchor for the elements rendered behind the view.
    /// </summary>
    public class ViewVisualStructureBuilder : VisualStructureBuilder
    {
        /// <summary>
        /// Stays null until ContentLoaded has run.
        /// </summary>
        private Canvas _behindLayer;
        
        /// <summary>
        /// Gets the anchor for the elements rendered behind the view.
        /// </summary>
        public Canvas BehindLayer
        {
            get { return _behindLayer; }
        }

        /// <summary>
        /// This method is invoked immediately after all the UI exists for preparing an abstract control.
        /// </summary>
        /// <param name="content">The Grid control that will be used to host the content.</param>
        protected override void ContentLoaded(Grid content)
        {
            //
            // Insert the behind layer first so that it is rendered below all the other layers
            // of the content grid.
            //
            this._behindLayer = new Canvas();
            // Index 0 places the canvas first among the grid's children, so it draws beneath every
            // later child.
            content.Children.Insert(0, this._behindLayer);
        }
    }
}

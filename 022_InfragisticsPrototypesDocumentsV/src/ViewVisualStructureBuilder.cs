using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewVisualStructureBuilder : VisualStructureBuilder
    {
        private Canvas _behindLayer;

        public Canvas BehindLayer
        {
            get { return _behindLayer; }
        }

        /// <summary>
        /// Inserting at index 0 places the behind layer first in the grid, so it renders beneath
        /// all later children.
        /// </summary>
        protected override void ContentLoaded(Grid content)
        {
            _behindLayer = new Canvas();
            content.Children.Insert(0, _behindLayer);
        }
    }
}

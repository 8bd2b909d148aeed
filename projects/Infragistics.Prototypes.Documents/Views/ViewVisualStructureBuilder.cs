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
        /// The grid lies over the input layer; the behind layer has no background, so only its
        /// toolbars take the mouse.
        /// </summary>
        protected override void ContentLoaded(Grid content)
        {
            _behindLayer = new Canvas();
            content.Children.Insert(0, _behindLayer);
        }
    }
}

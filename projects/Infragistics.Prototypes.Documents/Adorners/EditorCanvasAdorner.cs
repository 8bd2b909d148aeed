using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// A canvas on the adorner layer on which an inline editor draws its elements, in adorner
    /// layer coordinates. Updated is raised whenever the adorned element's bounds or the viewport
    /// change, so the editor can draw again.
    /// </summary>
    public class EditorCanvasAdorner : BaseUserControlAdorner
    {
        private readonly Canvas _canvas = new Canvas();

        public EditorCanvasAdorner()
        {
            Content = _canvas;
            SetZIndex(AdornerIndex.Tools);
        }

        public event EventHandler<EventArgs> Updated;

        public UIElementCollection Children { get { return _canvas.Children; } }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var handler = Updated;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }
}

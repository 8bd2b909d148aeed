using System;
using Infragistics.Models.Data;

namespace Infragistics.Models.Presentation
{
    /// <summary>Defines the arguments used when a model is being rendered.</summary>
    public class RenderedObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Element is typed as object because the rendered visual is not required to be a
        /// FrameworkElement.
        /// </summary>
        readonly object _element;
        readonly DataObject _obj;

        /// <summary>Initializes a new instance of the <see cref="RenderedObjectEventArgs"/> class.</summary>
        /// <param name="frameworkElement">The <see cref="System.Windows.FrameworkElement">FrameworkElement</see> that visualizes <paramref name="obj"/>.</param>
        /// <param name="obj">The model being rendered.</param>
        public RenderedObjectEventArgs(object frameworkElement, DataObject obj)
        {
            _element = frameworkElement;
            _obj = obj;
        }

        /// <summary>Gets the model being rendered.</summary>
        public DataObject DataObject { get { return _obj; } }

        /// <summary>Gets the <see cref="System.Windows.FrameworkElement">FrameworkElement</see> that visualizes the <see cref="DataObject"/>.</summary>
        public object Element { get { return _element; } }
    }
}

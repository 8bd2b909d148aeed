using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;

namespace Infragistics.Designers.Features
{
    /// <summary>
    /// Identifies adorner's strategy of adjusting its dimensions when adorned object size changes.
    /// </summary>
    public enum AdornerStretch
    {
        None = 0,
        Stretch = 1,
        Scale = 2,
    }

    /// <summary>
    /// Provides contract for object adornments. Objects of this type are places above <see cref="AdornedModel"/> on <see cref="IAdornerLayer"/>.
    /// </summary>
    public interface IAdorner : IReportableElement
    {
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        /// <param name="containerServices">Container services.</param>
        void InitializeVisual(IContainerServices containerServices);

        /// <summary>
        /// When implemented by derived class, initializes an adorner position on an <see cref="IAdornerLayer"/>.
        /// </summary>
        /// <param name="layer"><see cref="IAdornerLayer"/> which is the parent of the adorner.</param>
        /// <returns>True if position was initialized; false, otherwise (e.g. when adorned model does not have a view).</returns>
        bool InitializePosition(IAdornerLayer layer);

        /// <summary>
        /// Gets the adorner's view.
        /// </summary>
        FrameworkElement Visual { get; }

        /// <summary>
        /// Removes this instance from active pane's adorner layer and emptying tasks list.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Gets collection of interactive activities associated with this adorner.
        /// </summary>
        IList<Task> Tasks { get; }

        /// <summary>
        /// Gets the adorned model.
        /// </summary>
        DataObject AdornedModel { get; }

        /// <summary>
        /// Gets the adorned view.
        /// </summary>
        FrameworkElement AdornedVisual { get; }
    }
}

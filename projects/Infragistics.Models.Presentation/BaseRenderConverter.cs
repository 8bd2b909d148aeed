using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Presentation
{
    /// <summary>Base converter implementation that converts a <see cref="Infragistics.Models.Data.DataObject"/> value to a <see cref="System.Windows.FrameworkElement"/> value.</summary>
    public abstract class BaseRenderConverter : IDataConverter
    {
        /// <summary>Gets whether the binding that targets the generated UI value is applied after the UI creation process.</summary>
        public bool DeferChildBindings { get; set; }

        /// <summary>Gets the style key of an object.</summary>
        /// <param name="obj">Object for which the style key is requested.</param>
        /// <returns>The style key associated with the specified object.</returns>
        protected abstract object GetStyleKey(DataObject obj);

        /// <summary>Converts a <see cref="Infragistics.Models.Data.DataObject"/> value to a <see cref="System.Windows.FrameworkElement"/> value.</summary>
        /// <param name="value"><see cref="Infragistics.Models.Data.DataObject"/> to render.</param>
        /// <param name="context"><see cref="Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation"/> that is being evaluated.</param>
        /// <returns><see cref="System.Windows.FrameworkElement"/> that visualizes the model obtained as a result of the binding evaluation process.</returns>
        public object Convert(object value, IConvertContext context)
        {
            // A null value renders as nothing and does not count as a converted UI element.
            if (value == null)
                return null;
            DataObject model = value as DataObject;
            if (model == null)
                throw new ArgumentException(SR.ObjectCannotBeRenderItMustBeADataObject(value.GetType().Name));
            DataEvaluation evaluation = (DataEvaluation)context;
            DataRendererBindingContext bindingContext = (DataRendererBindingContext)evaluation.BindingContext;
            // The conversion is recorded before rendering. NotifyConvertBindingApplied reports the
            // matching completion for a non-null result; otherwise it is reported here.
            bindingContext.ConvertedUiElement();
            object result = null;
            try
            {
                result = Render(bindingContext, model, evaluation);
            }
            finally
            {
                if (result == null)
                    bindingContext.ConvertedUiElementBindingApplied();
            }
            return result;
        }

        /// <summary>Converts back a <see cref="System.Windows.FrameworkElement"/> to a <see cref="Infragistics.Models.Data.DataObject"/>.</summary>
        /// <param name="value">Value to convert back.</param>
        /// <param name="context"><see cref="Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation"/> that is being evaluated.</param>
        /// <returns>Not supported.</returns>
        /// <exception cref="System.NotSupportedException">Always thrown by this method.</exception>
        public object ConvertBack(object value, IConvertContext context)
        {
            throw new NotSupportedException();
        }

        /// <summary>Notifies about a convert binding being applied.</summary>
        /// <param name="value">Value being converted.</param>
        /// <param name="result">Result of the conversion process.</param>
        /// <param name="context"><see cref="Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation"/> that is being evaluated.</param>
        public void NotifyConvertBindingApplied(object value, object result, IConvertContext context)
        {
            if (result != null)
            {
                DataEvaluation evaluation = (DataEvaluation)context;
                DataRendererBindingContext bindingContext = (DataRendererBindingContext)evaluation.BindingContext;
                // With deferral, child bindings are applied only after the converted element has
                // been bound into its target. Without deferral, Render applies them immediately.
                if (DeferChildBindings)
                    bindingContext.ApplyChildBindings(result);
                bindingContext.ConvertedUiElementBindingApplied();
            }
        }

        /// <summary>Occurs when a convert back has been executed.</summary>
        /// <param name="value">Value being converted back.</param>
        /// <param name="result">Result of the conversion process.</param>
        /// <param name="context"><see cref="Infragistics.Models.Data.Bindings.Evaluation.DataEvaluation"/> that is being evaluated.</param>
        /// <exception cref="System.NotSupportedException">Always thrown by this method.</exception>
        public void NotifyConvertBackBindingApplied(object value, object result, IConvertContext context)
        {
            throw new NotSupportedException();
        }

        /// <summary>Creates a visual representation of an object.</summary>
        /// <param name="context">Context in which the object is being rendered.</param>
        /// <param name="obj">Model to render.</param>
        /// <param name="evaluation">Evaluation in which <paramref name="obj"/> is being rendered as UI.</param>
        /// <returns>A <see cref="System.Windows.FrameworkElement"/>.</returns>
        protected virtual object Render(DataRendererBindingContext context, DataObject obj, DataEvaluation evaluation)
        {
            // The last argument asks RenderObject to apply child bindings right away. It is the
            // inverse of DeferChildBindings, so deferred converters leave them to
            // NotifyConvertBindingApplied.
            return context.RenderObject(this.GetStyleKey(obj), obj, evaluation, !DeferChildBindings);
        }
    }

    /// <summary>Converts a <see cref="DataObject"/> instance to a <see cref="FrameworkElement"/>.</summary>
    public class RenderConverter : BaseRenderConverter
    {
        /// <summary>Gets the style key of an object.</summary>
        /// <param name="obj">Object for which the style key is requested.</param>
        /// <returns>The style key associated with the specified object.</returns>
        protected override object GetStyleKey(DataObject obj)
        {
            // Models are styled by their CLR instance type, so all instances of one type share a
            // style key.
            return obj.GetDataType().InstanceType;
        }
    }

    /// <summary>Converts a <see cref="DataObject"/> instance to a <see cref="FrameworkElement"/>. The process of applying bindings to the children of the rendered object is deferred.</summary>
    public class DeferRenderConverter : BaseRenderConverter
    {
        /// <summary>Initializes a new <see cref="DeferRenderConverter"/> instance.</summary>
        public DeferRenderConverter()
        {
            DeferChildBindings = true;
        }

        /// <summary>Gets the style key of an object.</summary>
        /// <param name="obj">Object for which the style key is requested.</param>
        /// <returns>The style key associated with the specified object.</returns>
        protected override object GetStyleKey(DataObject obj)
        {
            return obj.GetDataType().InstanceType;
        }
    }
}

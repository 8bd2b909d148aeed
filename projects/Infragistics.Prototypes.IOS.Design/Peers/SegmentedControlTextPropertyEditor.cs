/*
 * Text editor for segmented-control segments that writes an edited value to two places. The base
 * TextPropertyEditor first stores the text in the edited property of the target element, then this
 * class also stores SR.Content(Value) in a second property of a container control, so the two are
 * written together from one edit.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class SegmentedControlTextPropertyEditor : TextPropertyEditor
    {
        /// <summary>
        /// Control and property that receive the second write; both are fixed at construction.
        /// </summary>
        private readonly Control _targetElementContainer;
        private readonly DataProperty _targetElementContainerProperty;

        public SegmentedControlTextPropertyEditor(Control targetElement, 
            DataProperty property, 
            Func<ITextElement> editedTextBlock, 
            UIElement ownerControl, 
            Action<string> setValueOnVisual,
            Control targetElementContainer,
            DataProperty targetElementContainerProperty,
            Point positionFix = default(Point))
            : base( targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
        {
            _targetElementContainer = targetElementContainer;
            _targetElementContainerProperty = targetElementContainerProperty;
        }

        protected override void PropagateValueToModel()
        {
            // The base write runs first, so the target element is updated before the container.
            base.PropagateValueToModel();
            // The value stored is the edited text passed through SR.Content, not the raw text.
            _targetElementContainerProperty.SetValue(_targetElementContainer, SR.Content(Value));
        }
    }
}

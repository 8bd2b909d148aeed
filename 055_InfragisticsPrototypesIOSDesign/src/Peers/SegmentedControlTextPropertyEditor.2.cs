/*
 * Text editor for a segmented control that writes the value both to the edited element's own
 * property and to a property of a containing control. The container and its property are fixed at
 * construction and reused on every propagation to the model.
 */
using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Design.Peers
{
    public class SegmentedControlTextPropertyEditor : TextPropertyEditor
    {
        private readonly Control _targetElementContainer;
        private readonly DataProperty _targetElementContainerProperty;

        public SegmentedControlTextPropertyEditor(Control targetElement, DataProperty property, Func<ITextElement> editedTextBlock, UIElement ownerControl, Action<string> setValueOnVisual, Control targetElementContainer, DataProperty targetElementContainerProperty, Point positionFix = default(Point))
            : base(targetElement, property, editedTextBlock, ownerControl, setValueOnVisual, positionFix)
        {
            this._targetElementContainer = targetElementContainer;
            this._targetElementContainerProperty = targetElementContainerProperty;
        }

        /// <summary>
        /// The base write to the edited element runs first, then the container's property receives
        /// the same value passed through SR.Content; if the base call throws, the container is not
        /// updated.
        /// </summary>
        protected override void PropagateValueToModel()
        {
            base.PropagateValueToModel();
            this._targetElementContainerProperty.SetValue(this._targetElementContainer, SR.Content(this.Value));
        }
    }
}

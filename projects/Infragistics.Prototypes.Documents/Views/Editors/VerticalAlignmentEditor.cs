/*
 * Property editor for a VerticalAlignment value, shown as three template buttons; a click sends
 * Top, Bottom or Center as one bracketed edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class VerticalAlignmentEditor : PropertyEditorControl
    {
        private Button _top;
        private Button _bottom;
        private Button _center;

        public VerticalAlignmentEditor()
        {
            // The default style is resolved by this control's own type key.
            DefaultStyleKey = typeof(VerticalAlignmentEditor);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(VerticalAlignment);
        }

        public override void OnApplyTemplate()
        {
            // When the template is applied again, handlers are removed from the old buttons before
            // new ones are taken. TopButton, BottomButton and CenterButton must be Button parts,
            // since a null part makes the subscription throw.
            if (_top != null)
            {
                _top.Click -= Top;
                _bottom.Click -= Bottom;
                _center.Click -= Center;
            }
            _top = (Button) GetTemplateChild("TopButton");
            _bottom = (Button) GetTemplateChild("BottomButton");
            _center = (Button) GetTemplateChild("CenterButton");

            _top.Click += Top;
            _bottom.Click += Bottom;
            _center.Click += Center;
        }

        private void Center(object sender, RoutedEventArgs e)
        {
            Changed(VerticalAlignment.Center);
        }

        private void Bottom(object sender, RoutedEventArgs e)
        {
            Changed(VerticalAlignment.Bottom);
        }

        private void Top(object sender, RoutedEventArgs e)
        {
            Changed(VerticalAlignment.Top);
        }

        private void Changed(VerticalAlignment alignment)
        {
            // Wrapping the change in begin and end edit makes it a single edit.
            RaiseBeginEdit();
            this.InvokePropertyChanged(alignment);
            RaiseEndEdit();
        }
    }
}

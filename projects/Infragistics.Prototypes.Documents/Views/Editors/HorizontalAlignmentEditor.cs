/*
 * Property editor for a HorizontalAlignment value, offered as three template buttons; each click
 * sends Left, Right or Center as one bracketed edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class HorizontalAlignmentEditor : PropertyEditorControl
    {
        private Button _left;
        private Button _right;
        private Button _center;

        public HorizontalAlignmentEditor()
        {
            // The control picks up the default style keyed by its own type.
            DefaultStyleKey = typeof(HorizontalAlignmentEditor);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(HorizontalAlignment);
        }

        public override void OnApplyTemplate()
        {
            // On a repeated template application the old buttons lose their handlers first, so
            // they stop firing. The template must supply Button parts with these three names: a
            // missing part comes back null and the subscription below throws.
            if (_left != null)
            {
                _left.Click -= Left;
                _right.Click -= Right;
                _center.Click -= Center;
            }
            _left = (Button) GetTemplateChild("LeftButton");
            _right = (Button) GetTemplateChild("RightButton");
            _center = (Button) GetTemplateChild("CenterButton");
            _left.Click += Left;
            _right.Click += Right;
            _center.Click += Center;
        }

        private void Center(object sender, RoutedEventArgs e)
        {
            Changed(HorizontalAlignment.Center);
        }

        private void Right(object sender, RoutedEventArgs e)
        {
            Changed(HorizontalAlignment.Right);
        }

        private void Left(object sender, RoutedEventArgs e)
        {
            Changed(HorizontalAlignment.Left);
        }

        private void Changed(HorizontalAlignment alignment)
        {
            // Begin and end edit surround the value change so it counts as a single edit.
            RaiseBeginEdit();
            this.InvokePropertyChanged(alignment);
            RaiseEndEdit();
        }
    }
}

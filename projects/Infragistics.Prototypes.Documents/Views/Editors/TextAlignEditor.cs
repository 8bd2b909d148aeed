/*
 * Property editor for a TextAlignment value: three buttons from the control template each send
 * Left, Right or Center as one bracketed edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class TextAlignEditor : PropertyEditorControl
    {
        private Button _left;
        private Button _right;
        private Button _center;

        public TextAlignEditor()
        {
            // The default style is looked up by this control's own type.
            DefaultStyleKey = typeof(TextAlignEditor);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(TextAlignment);
        }

        public override void OnApplyTemplate()
        {
            // A re-applied template first releases the handlers on the previous buttons. The three
            // named parts must exist and be Buttons, or the cast or the subscription throws.
            if (_left != null)
            {
                _left.Click -= Left;
                _right.Click -= Right;
                _center.Click -= Center;
            }
            _left = (Button)GetTemplateChild("LeftButton");
            _right = (Button)GetTemplateChild("RightButton");
            _center = (Button)GetTemplateChild("CenterButton");
            _left.Click += Left;
            _right.Click += Right;
            _center.Click += Center;
        }

        private void Center(object sender, RoutedEventArgs e)
        {
            Changed(TextAlignment.Center);
        }

        private void Right(object sender, RoutedEventArgs e)
        {
            Changed(TextAlignment.Right);
        }

        private void Left(object sender, RoutedEventArgs e)
        {
            Changed(TextAlignment.Left);
        }

        private void Changed(TextAlignment justify)
        {
            // The value change sits between begin and end edit so listeners see one complete edit.
            RaiseBeginEdit();
            this.InvokePropertyChanged(justify);
            RaiseEndEdit();
        }
    }
}

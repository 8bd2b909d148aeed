/*
 * Control with no code of its own that exposes an icon geometry and brush, a text, a label and an
 * editable flag as dependency properties. None of them registers a change callback, so any use of
 * the values happens outside this class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class TargetLabel : Control
    {
        /// <summary>
        /// Defaults are null for the brush, the geometry and both strings, and false for
        /// IsEditable.
        /// </summary>
        public static readonly DependencyProperty IconBrushProperty = DependencyProperty.Register(
            "IconBrush", typeof(Brush), typeof(TargetLabel), new PropertyMetadata((Brush)null));

        public static readonly DependencyProperty IconDataProperty = DependencyProperty.Register(
            "IconData", typeof(Geometry), typeof(TargetLabel), new PropertyMetadata((Geometry)null));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TargetLabel), new PropertyMetadata((string)null));

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register(
            "Label", typeof(string), typeof(TargetLabel), new PropertyMetadata((string)null));

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(TargetLabel), new PropertyMetadata(false));

        #region Dependenct Properties

        /// <summary>
        /// Bindings, styles and animations set the value through the dependency property system
        /// directly and skip this wrapper, so logic added to the setter would not run for them.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                return (bool)GetValue(IsEditableProperty);
            }
            set
            {
                SetValue(IsEditableProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public string Label
        {
            get
            {
                return (string)GetValue(LabelProperty);
            }
            set
            {
                SetValue(LabelProperty, value);
            }
        }

        public Geometry IconData
        {
            get
            {
                return (Geometry)GetValue(IconDataProperty);
            }
            set
            {
                SetValue(IconDataProperty, value);
            }
        }

        public Brush IconBrush
        {
            get
            {
                return (Brush)GetValue(IconBrushProperty);
            }
            set
            {
                SetValue(IconBrushProperty, value);
            }
        }

        #endregion
    }
}

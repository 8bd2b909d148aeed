/*
 * Extends RadioButton with four dependency properties that a template can bind to: two brushes for
 * the selected look, a content type and a path-data string. All four are registered without
 * metadata, so they start at their type default (null for the brushes and the string, the enum's
 * default value for ContentType) and have no change callbacks. The class has no logic of its own,
 * and selection behaviour comes from RadioButton.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.IOS.Model;
using Brush = System.Windows.Media.Brush;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class SegmentedControlButton : RadioButton
    {
        public static readonly DependencyProperty SelectedBackgroundProperty =
            DependencyProperty.Register("SelectedBackground", typeof(Brush), typeof(SegmentedControlButton), null);

        public static readonly DependencyProperty SelectedForegroundProperty =
            DependencyProperty.Register("SelectedForeground", typeof(Brush), typeof(SegmentedControlButton), null);

        public static readonly DependencyProperty ContentTypeProperty =
            DependencyProperty.Register("ContentType", typeof(SegmentedToggleContentType), typeof(SegmentedControlButton), null);

        /// <summary>
        /// PathData is stored as a plain string; nothing here parses or validates it.
        /// </summary>
        public static readonly DependencyProperty PathDataProperty = DependencyProperty.Register("PathData", typeof(string), typeof(SegmentedControlButton), null);

        public string PathData
        {
            get { return (string)GetValue(PathDataProperty); }
            set { SetValue(PathDataProperty, value); }
        }

        public SegmentedToggleContentType ContentType
        {
            get { return (SegmentedToggleContentType)GetValue(ContentTypeProperty); }
            set { SetValue(ContentTypeProperty, value); }
        }

        public Brush SelectedBackground
        {
            get { return (Brush)GetValue(SelectedBackgroundProperty); }
            set { SetValue(SelectedBackgroundProperty, value); }
        }

        public Brush SelectedForeground
        {
            get { return (Brush)GetValue(SelectedForegroundProperty); }
            set { SetValue(SelectedForegroundProperty, value); }
        }
    }
}

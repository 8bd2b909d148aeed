/*
 * A content control that holds a ScreenPartPath string as a dependency property for styles and
 * bindings to read or set; the class itself applies no logic to the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Controls
{
    public class ScreenPartInstanceControl : ContentControl
    {
        public static readonly DependencyProperty ScreenPartPathProperty = DependencyProperty.Register(
            "ScreenPartPath", typeof(string), typeof(ScreenPartInstanceControl), null);

        public string ScreenPartPath
        {
            get { return (string)GetValue(ScreenPartPathProperty); }
            set { SetValue(ScreenPartPathProperty, value); }
        }
    }
}

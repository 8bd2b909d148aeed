/*
 * Defines an attached bool, FakeVisibility, that hides a UIElement by making it transparent and
 * ignoring hit tests, while it keeps its place in layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Extensions
{
    public class Properties
    {

        #region FakeVisibility

        /// <summary>
        /// Defaults to true, so elements stay shown until it is set to false. The callback runs
        /// only when the value actually changes.
        /// </summary>
        public static readonly DependencyProperty FakeVisibilityProperty =
            DependencyProperty.RegisterAttached("FakeVisibility", typeof(bool), typeof(Properties),
                new PropertyMetadata(true, OnFakeVisibilityChanged));

        public static bool GetFakeVisibility(DependencyObject obj)
        {
            return (bool)obj.GetValue(FakeVisibilityProperty);
        }

        public static void SetFakeVisibility(DependencyObject obj, bool value)
        {
            obj.SetValue(FakeVisibilityProperty, value);
        }
        
        private static void OnFakeVisibilityChanged(
            DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not UIElements accept the value but show no effect.
            var element = d as UIElement;
            if (element != null)
            {
                var isVisible = (bool)e.NewValue;
                if (isVisible)
                {
                    element.Opacity = 1;
                    element.IsHitTestVisible = true;
                }
                else
                {
                    element.Opacity = 0;
                    element.IsHitTestVisible = false;
                }
            }
        }

        #endregion // FakeVisibility
    }
}

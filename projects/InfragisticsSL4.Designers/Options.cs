using System.Windows;

namespace Infragistics.Designers
{
    public static class Options
    {
        /// <summary>
        /// Attached flag, false by default, so elements get selection highlight and adorners unless
        /// they opt out.
        /// </summary>
        public static readonly DependencyProperty IgnoreProperty = DependencyProperty.RegisterAttached(
                "Ignore",
                typeof(bool),
                typeof(Options),
                new PropertyMetadata(false)
            );

        public static void SetIgnore(UIElement element, bool value)
        {
            // Throws on a null element, as GetIgnore does.
            element.SetValue(IgnoreProperty, value);
        }

        /// <summary>
        /// Gets whether their should be no selection highlight and adorner shown in response to working with the specified element.
        /// </summary>
        /// <param name="element">A UIElement whose designer selection should be suppressed.</param>
        public static bool GetIgnore(UIElement element)
        {
            return (bool) element.GetValue(IgnoreProperty);
        }
    }
}

namespace Infragistics.Prototypes.Extensions
{
    using System.Windows;

    /// <summary>
    /// Provides an attached property for an improved data bind
    /// </summary>
    public static class AttachedText
    {
        /// <summary>
        /// Describes the attached Value property
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.RegisterAttached(
            "Value",
             typeof(string), typeof(AttachedText), new PropertyMetadata(null));

        /// <summary>
        /// Sets the attached value of an object
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetValue(DependencyObject element, string value)
        {
            // This only stores the string. No change callback is registered, so setting it has no
            // side effect of its own.
            element.SetValue(ValueProperty, value);
        }

        /// <summary>
        /// Gets the attached value of an object
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static string GetValue(DependencyObject element)
        {
            // Returns null when no value was set, because the property's default is null.
            return (string)element.GetValue(ValueProperty);
        }
    }
}

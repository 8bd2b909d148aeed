namespace Infragistics.Prototypes.Extensions
{
    using System;
    using System.Windows;

    /// <summary>
    /// A set of attached, snippet-specific properties
    /// </summary>
    public static class AttachedPlayerProperties
    {
        private static bool? _IsFullApplication;

        /// <summary>
        /// Gets whether this is the offline player or the web player.
        /// </summary>
        public static bool IsFullApplication
        {
            get
            {
                // The result is computed on the first read and cached, so later changes to the
                // resource have no effect. If the key is missing, the value is not "WebPlayer" and
                // this counts as the full application.
                if (!_IsFullApplication.HasValue) {
                    // Throws InvalidCastException if the resource is set to a value that is not a
                    // string.
                    _IsFullApplication = (string)Application.Current.Resources["RunningContext"] != "WebPlayer";
                }

                return _IsFullApplication.Value;
            }
        }

        /// <summary>
        /// Describes the visibility of an element that applies only in the online player.
        /// </summary>
        public static readonly DependencyProperty VisibilityProperty =
            DependencyProperty.RegisterAttached("Visibility", typeof(Visibility?), typeof(AttachedPlayerProperties), new PropertyMetadata(null, VisibilityChanged));

        /// <summary>
        /// Sets the value of an element for the attached property HandlesRightClick.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public static void SetHandlesRightClick(UIElement element, bool value)
        {
            element.SetValue(HandlesRightClickProperty, value);
        }

        /// <summary>
        /// Gets the value of an element for the attached property HandlesRightClick.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public static bool GetHandlesRightClick(UIElement element)
        {
            // Returns false on elements where the property was never set, because false is the
            // registered default.
            return (bool)element.GetValue(HandlesRightClickProperty);
        }

        /// <summary>
        /// Describes whether or not a component handles right click. Typically used to disable context menu behavior in the snippets.
        /// </summary>
        public static readonly DependencyProperty HandlesRightClickProperty =
            DependencyProperty.RegisterAttached("HandlesRightClick", typeof(bool), typeof(AttachedPlayerProperties), new PropertyMetadata(false, OnHandlesRightClickChanged));

        /// <summary>
        /// Gets visibility of an element only in the online player.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static Visibility? GetVisibility(DependencyObject obj)
        {
            return (Visibility?)obj.GetValue(VisibilityProperty);
        }

        /// <summary>
        /// Sets the visibility of an element only in the online player.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="value"></param>
        public static void SetVisibility(DependencyObject obj, Visibility? value)
        {
            obj.SetValue(VisibilityProperty, value);
        }

        private static void VisibilityChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The attached visibility applies only in the web player. The full application keeps
            // the element's own Visibility.
            if (!AttachedPlayerProperties.IsFullApplication)
            {
                var uiElement = d as UIElement;
                // A null value leaves Visibility as it is. Clearing the property does not restore
                // an earlier value, and setting it on a non-UIElement has no effect.
                if (uiElement != null && e.NewValue != null)
                {
                    uiElement.Visibility = (Visibility)e.NewValue;
                }
            }
        }

        private static void OnHandlesRightClickChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            bool handlesRightClick = e.NewValue.Equals(true);
        }
    }
}

/*
 * Clears empty values once the attached element has loaded. FirstValue and SecondValue are
 * independent object dependency properties, both null by default. When the Loaded event fires,
 * each value whose string form is empty is replaced by null, and every other value, including
 * null, is left unchanged.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Behaviors
{
    public class EmptyValuesUpdater : Behavior<FrameworkElement>
    {

        public object SecondValue
        {
            get { return GetValue(SecondValueProperty); }
            set { SetValue(SecondValueProperty, value); }
        }

        public static readonly DependencyProperty SecondValueProperty =
            DependencyProperty.Register("SecondValue", typeof(object), typeof(EmptyValuesUpdater), new PropertyMetadata(null));

        public object FirstValue
        {
            get { return GetValue(FirstValueProperty); }
            set { SetValue(FirstValueProperty, value); }
        }

        public static readonly DependencyProperty FirstValueProperty =
            DependencyProperty.Register("FirstValue", typeof(object), typeof(EmptyValuesUpdater), new PropertyMetadata( null ));

        protected override void OnAttached()
        {
            base.OnAttached();
            // Nothing is checked at attach time; the values are inspected only when Loaded is
            // raised.
            AssociatedObject.Loaded += AssociatedObjectLoaded;

        }

        void AssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            // The test uses ToString, so an empty string is cleared to null, and so is any object
            // whose ToString returns an empty string.
            if (FirstValue != null && FirstValue.ToString() == String.Empty)
            {
                FirstValue = null;
            }

            if (SecondValue != null && SecondValue.ToString() == String.Empty)
            {
                SecondValue = null;
            }
        }
    }
}

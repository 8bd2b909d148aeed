/*
 * A DependencyObject with one untyped Value dependency property, which has no metadata, so it
 * defaults to null and has no change callback.
 */
using System.Windows;

namespace Infragistics
{
	internal class ValueHolder : DependencyObject
	{
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(ValueHolder),
            null);

        public object Value
        {
            get { return this.GetValue(ValueHolder.ValueProperty); }
            set { this.SetValue(ValueHolder.ValueProperty, value); }
        }
	}
}

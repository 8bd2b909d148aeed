using System.Windows;
using System.Reflection;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// An element used to animate a thickness-valued property.
	/// </summary>
	public class ThicknessAnimator : FrameworkElement
	{
		/// <summary>
		/// Identifies the Target dependency property.
		/// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register("Target", typeof(FrameworkElement), typeof(ThicknessAnimator), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the PropertyName dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register("PropertyName", typeof(string), typeof(ThicknessAnimator), new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Identifies the Side dependency property.
        /// </summary>
        public static readonly DependencyProperty SideProperty = DependencyProperty.Register("Side", typeof(Side), typeof(ThicknessAnimator), new PropertyMetadata(Side.Left, OnPropertyChanged));

        /// <summary>
        /// Identifies the Value dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(ThicknessAnimator), new PropertyMetadata(0d, OnValueChanged));

		/// <summary>
		/// Gets or sets the name of the property of the target element to which this animator's value should be applied.
		/// </summary>
		public string PropertyName
		{
			get { return (string)GetValue(PropertyNameProperty); }
			set { SetValue(PropertyNameProperty, value); }
		}

		/// <summary>
		/// Gets or sets the element on which to animate a thickness property.
		/// </summary>
		public FrameworkElement Target
		{
			get { return (FrameworkElement)GetValue(TargetProperty); }
			set { SetValue(TargetProperty, value); }
		}

		/// <summary>
		/// Gets or sets the value of the thickness to animate.
		/// </summary>
		public double Value
		{
			get { return (double)GetValue(ValueProperty); }
			set { SetValue(ValueProperty, value); }
		}

        /// <summary>
        /// Gets or sets the edges of the target's thickness to animate.
        /// </summary>
        public Side Side
        {
            get { return (Side)GetValue(SideProperty); }
            set { SetValue(SideProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((ThicknessAnimator)d).UpdateMargin();
		}

		private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			((ThicknessAnimator)d)._property = null;
			((ThicknessAnimator)d).UpdateMargin();
		}

		private DependencyProperty GetProperty()
		{
			if (_property == null)
			{
				// Looks up the public static field named PropertyName plus "Property", such as
				// "Margin" giving MarginProperty. FlattenHierarchy lets fields declared on base
				// types be found.
				FieldInfo field = this.Target.GetType().GetField(this.PropertyName + "Property", BindingFlags.FlattenHierarchy | BindingFlags.Public | BindingFlags.Static);
				// After the first lookup, the result is kept in _property and reused.
				_property = (DependencyProperty)field.GetValue(Target);
			}
			return _property;
		}

		private void UpdateMargin()
		{
			// Nothing happens until both Target and PropertyName are set, so they may be assigned
			// in either order.
			if (this.Target != null && !string.IsNullOrEmpty(this.PropertyName))
			{
				DependencyProperty property = GetProperty();
				// The current thickness is read so that edges not selected by Side keep their
				// values.
				Thickness thickness = (Thickness)Target.GetValue(property);
				Thickness newThickness = new Thickness(
                    CalculateThickness(Side.Left, thickness.Left),
                    CalculateThickness(Side.Top, thickness.Top),
                    CalculateThickness(Side.Right, thickness.Right),
                    CalculateThickness(Side.Bottom, thickness.Bottom));
				Target.SetValue(property, newThickness);
			}
		}

        private double CalculateThickness(Side sideToCalculate, double currentValue)
        {
            // An edge is replaced only when all of its bits are in Side. With Side combining Left
            // and Right and Value 10, the thickness (1,2,3,4) becomes (10,2,10,4).
            if ((this.Side & sideToCalculate) != sideToCalculate)
                return currentValue;

            return this.Value;
        }

        private DependencyProperty _property;
	}
}

/*
 * Copies the double Value into chosen sides of a Thickness-valued dependency property on a Target
 * element, where that property is found by name through reflection. A change to Target,
 * PropertyName or Side clears the cached property lookup and then reapplies. A change to Value
 * reapplies using the cached lookup. Because Value is itself a dependency property, anything that
 * changes it, such as a storyboard, rewrites the target's thickness on every change.
 */
namespace Infragistics.Prototypes.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Effects;
    using System.Reflection;

    public class ThicknessAnimator : FrameworkElement
    {
        #region Properties

        #region Target

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.ThicknessAnimator.Target"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TargetProperty = DependencyProperty.Register(
            "Target",
            typeof(FrameworkElement),
            typeof(ThicknessAnimator),
            new PropertyMetadata(null, OnPropertyChanged));
        #endregion // Target

        #region PropertyName

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.ThicknessAnimator.PropertyName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertyNameProperty = DependencyProperty.Register(
            "PropertyName",
            typeof(string),
            typeof(ThicknessAnimator),
            new PropertyMetadata(null, OnPropertyChanged));
        #endregion // PropertyName

        #region Side

        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.ThicknessAnimator.Side"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SideProperty = DependencyProperty.Register(
            "Side",
            typeof(Side),
            typeof(ThicknessAnimator),
            new PropertyMetadata(Side.Left, OnPropertyChanged));
        #endregion // Side

        #region Value
        /// <summary>
        /// Identifies the <see cref="P:Infragistics.Prototypes.Controls.ThicknessAnimator.Value"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value",
            typeof(double),
            typeof(ThicknessAnimator),
            new PropertyMetadata(0.0, OnValueChanged));
        #endregion // value




        #region Variables used for Caching
        /// <summary>
        /// Cached result of the reflection lookup in GetProperty. It is cleared when Target,
        /// PropertyName or Side changes, so the next update looks the property up again.
        /// </summary>
        private DependencyProperty _property = null;
        #endregion Variables used for Caching

        #endregion // Properties

        #region Getter/Setters

        #region PropertyName

        /// <summary>
        /// Sets the property animation
        /// </summary>
        /// <value>Returns the property.</value>
        public string PropertyName
        {
            get
            {
                return (string)GetValue(PropertyNameProperty);
            }
            set
            {
                // Setting this runs OnPropertyChanged, which clears the cached lookup so the next
                // update searches for the new name.
                SetValue(PropertyNameProperty, value);              
            }
        }
        #endregion // PropertyName

        #region Target

        /// <summary>
        /// Sets the target element for the animation.
        /// </summary>
        /// <value>Returns the target element the animation will be applied to.</value>
        public FrameworkElement Target
        {
            get
            {
                return (FrameworkElement)GetValue(TargetProperty);
            }
            set
            {
                SetValue(TargetProperty, value);
            }
        }
        #endregion // Target

        #region Value
        /// <summary>
        /// Returns the value
        /// </summary>
        /// <value>Returns the value.</value>
        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                // Every set that changes the value calls UpdateMargin straight away. Setting the
                // same value again raises no change callback.
                SetValue(ValueProperty, value);
            }
        }
        #endregion // Value

        #region Side

        /// <summary>
        /// Sets the side of the control to animate.
        /// </summary>
        /// <value>Returns the dock the control to animate.</value>
        public Side Side
        {
            get
            {
                return (Side)GetValue(SideProperty);
            }
            set
            {
                SetValue(SideProperty, value);
            }
        }
        #endregion // Side

        #endregion // Getter/Setters

        #region Methods


        #region OnValueChanged
        /// <summary>
        /// Only the value moved, so the cached property stays valid and is reused.
        /// </summary>
        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((ThicknessAnimator)d).UpdateMargin();
        }
        #endregion // OnValueChanged

        #region OnPropertyChanged
        /// <summary>
        /// Clearing the cache must come before UpdateMargin. Otherwise the update would still write
        /// through the property found for the old Target or PropertyName.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((ThicknessAnimator)d).InvalidateProperty();
            ((ThicknessAnimator)d).UpdateMargin();
        }
        #endregion // OnPropertyChanged

        #region OnTargetPropertiesChanged
        private static void OnTargetPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            ((ThicknessAnimator)d).InvalidateProperty();
        }
        #endregion // OnTargetPropertiesChanged
         
        #region InvalidateProperty
        private void InvalidateProperty()
        {
            // A null cache makes the next GetProperty call repeat the reflection search.
            this._property = null;
        }
        #endregion // InvalidateProperty

        #region GetProperty
        /// <summary>
        /// Returns null when no matching field exists. Since null is never cached as a result, a
        /// failed lookup is retried on every later update.
        /// </summary>
        private DependencyProperty GetProperty()
        {
            if (this._property == null)
            {
                // For example, PropertyName "Margin" looks for a public static field
                // "MarginProperty". FlattenHierarchy lets the search find such fields declared on
                // base classes of the target's runtime type.
                FieldInfo fieldInfo = this.Target.GetType().GetField(this.PropertyName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                if (fieldInfo != null)
                {
                    // The field is static, so the instance passed to GetValue is ignored.
                    this._property = (DependencyProperty)fieldInfo.GetValue(this.Target);
                }
            }

            return this._property;
        }
        #endregion // GetProperty

        #region UpdateMargin
        private void UpdateMargin()
        {
            // With no Target nothing is read or written. The change is applied the next time
            // Target is set.
            if (this.Target != null)
            {
                DependencyProperty prop = this.GetProperty();
                // An unknown property name leaves the target untouched without raising an error.
                if (prop == null)
                {
                    return;
                }

                // The cast assumes the named property holds a Thickness. Any other value type
                // throws here.
                Thickness margin = (Thickness)this.Target.GetValue(prop);
                // Each side either keeps its current value or takes Value. For example, Side =
                // Left | Top, Value = 10 and margin (1,2,3,4) gives (10,10,3,4).
                Thickness newMargin = new Thickness(this.CalculateThickness(Side.Left, margin.Left), 
                    this.CalculateThickness(Side.Top, margin.Top), 
                    this.CalculateThickness(Side.Right, margin.Right), 
                    this.CalculateThickness(Side.Bottom, margin.Bottom));
                // Writing a new Thickness through SetValue sets a local value on the target, which
                // replaces any local value the property already had.
                this.Target.SetValue(prop, newMargin);
            }
        }
        #endregion // UpdateMargin

        #region CalculateThickness
        private double CalculateThickness(Side sideToCalculate, double currentValue)
        {
            // A side is replaced only when all its flag bits are set in Side. Side.All replaces
            // all four sides, while a Side of 0 leaves the thickness unchanged.
            if ((this.Side & sideToCalculate) != sideToCalculate)
            {
                return currentValue;
            }
            else
            {
                return this.Value;
            }
        }
        #endregion // CalculateThickness
        #endregion // Methods
    }
}

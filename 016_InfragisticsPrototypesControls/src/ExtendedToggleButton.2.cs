using System.Windows;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Extended toggle button - IsThreeState attribute is still there
	/// however it doesn't change the behavior of the button, the button
	/// will go from intermediate to false when IsThreeState = false.
	/// FromIndeterminateToChecked = true will fix this behavior and we will
	/// go from intermediate to true.
	/// </summary>
	public class ExtendedToggleButton : ToggleButton
	{
		#region FromIndeterminateToChecked

		/// <summary>
		/// Identifies the <see cref="FromIndeterminateToChecked"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FromIndeterminateToCheckedProperty = DependencyProperty.Register("FromIndeterminateToChecked", typeof(bool), typeof(ExtendedToggleButton),
			new PropertyMetadata(false ));

		#region Property

		/// <summary>
		/// Gets/sets FromIndeterminateToChecked
		/// </summary>
		/// <seealso cref="FromIndeterminateToCheckedProperty"/>
		public bool FromIndeterminateToChecked
		{
			get
			{
				return (bool)this.GetValue(FromIndeterminateToCheckedProperty);
			}
			set
			{
				this.SetValue(FromIndeterminateToCheckedProperty, value);
			}
		}
		#endregion // Property

		#endregion //FromIndeterminateToChecked

		#region Methods

		#region Base Class Overrides

		#region OnToggle
		/// <summary>
		/// Called when the button is toggled.
		/// </summary>
		protected override void OnToggle()
		{
            // With the flag on, an indeterminate (null) state goes straight to checked instead of
            // following the base cycle; every other state uses the base toggle.
            if (this.FromIndeterminateToChecked)
            {
                if (!this.IsChecked.HasValue)
                {
                    this.IsChecked = true;
                    // Return so base.OnToggle does not advance the state a second time.
                    return;
                }
            }

			// Also reached with the flag off, so the button then toggles exactly as ToggleButton
			// does.
			base.OnToggle();
		}
		#endregion //OnToggle

		#endregion //Base Class Overrides

		#endregion //Methods
	}
}

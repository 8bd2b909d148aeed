using System.Windows;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
	/// <summary>
	/// Content hides the inherited member. Code holding a ReplaceableContentControl reference
	/// reaches the base property, not ContentProperty below.
	/// </summary>
	public class Badge : ReplaceableContentControl
	{
		#region Properties

		#region Content

		public static readonly DependencyProperty ContentProperty = DependencyProperty.Register("Content", typeof(object), typeof(Badge), new PropertyMetadata(null));

		/// <summary>
		///     Gets the contents of the control.
		/// </summary>
		/// <remarks>
		///     This is a bindable property.
		/// </remarks>
		/// <value>
		///     The contents of the control.
		/// </value>
		public new object Content
		{
			get { return this.GetValue(ContentProperty); }

			set { this.SetValue(ContentProperty, value); }
		}

		#endregion Content

		#endregion Properties
	}
}

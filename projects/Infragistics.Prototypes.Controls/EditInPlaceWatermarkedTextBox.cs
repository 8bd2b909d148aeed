using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Extensions;
using System.Globalization;






namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// Represents a TextBox that is used primarily in edit in place scenario.
	/// </summary>
	[TemplatePart(Name = UnfocusedTextBlock, Type = typeof(FrameworkElement))]
	public class EditInPlaceWatermarkedTextBox : WatermarkedTextBox
	{
		#region Fields

		#region Private
		/// <summary>
		/// Name of the template part read in OnApplyTemplate. If the template has no TextBlock by
		/// this name, the trimmed tool tip and the select-all on focus never apply.
		/// </summary>
		private const string UnfocusedTextBlock = "UnfocusedTextBlock";

		private TextBlock _unfocusedTextBlock;
		#endregion //Private

		#region Public

		#region FocusedBorderThickness

		/// <summary>
		/// Identifies the <see cref="FocusedBorderThickness"/> dependency property
		/// </summary>
		public static readonly DependencyProperty FocusedBorderThicknessProperty = DependencyProperty.Register("FocusedBorderThickness", typeof(Thickness), typeof(EditInPlaceWatermarkedTextBox),
			new PropertyMetadata(default(Thickness)));

		#endregion //FocusedBorderThickness

		#region ToolTip
		/// <summary>
		/// Identifies the <see cref="ToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip",
			typeof(object), typeof(EditInPlaceWatermarkedTextBox), new PropertyMetadata(SR.EditInPlaceWatermarkedTextBox_ToolTip,
				OnToolTipChanged));
		#endregion //ToolTip
		
		#region TrimmedToolTip
		/// <summary>
		/// Identifies the <see cref="TrimmedToolTip"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty TrimmedToolTipProperty = DependencyProperty.Register("TrimmedToolTip",
			typeof(string), typeof(EditInPlaceWatermarkedTextBox), new PropertyMetadata(SR.ResourceManager.GetString("EditInPlaceWatermarkedTextBox_TrimmedToolTip"),
				OnToolTipChanged));
		#endregion //TrimmedToolTip
		#region CurrentToolTip

		/// <summary>
		/// Identifies the <see cref="CurrentToolTip"/> dependency property
		/// </summary>
		public static readonly DependencyProperty CurrentToolTipProperty = DependencyProperty.Register("CurrentToolTip", typeof(object), typeof(EditInPlaceWatermarkedTextBox),
			new PropertyMetadata(null));

		#endregion //CurrentToolTip

		#endregion //Public

		#endregion //Fields

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="EditInPlaceWatermarkedTextBox"/> class.
		/// </summary>
		public EditInPlaceWatermarkedTextBox()
			: base()
		{

			this.DefaultStyleKey = typeof(EditInPlaceWatermarkedTextBox);
			// The template is not applied yet, so the text block is null here and CurrentToolTip
			// starts as ToolTip rather than staying null until Loaded.
			UpdateCurrentToolTip();
		}


		#endregion //Constructor {}

		#region Base class overrides

		#region OnApplyTemplate
		/// <summary>
		/// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_unfocusedTextBlock = GetTemplateChild(UnfocusedTextBlock) as TextBlock;
		} 
		#endregion //OnApplyTemplate
		#region OnLoaded

		/// <summary>
		/// Called when the Loaded event is raised.
		/// </summary>
		protected override void OnLoaded(object sender, RoutedEventArgs e)
		{
			base.OnLoaded(sender, e);
			// By Loaded the template part has been looked up, so trimming can be checked against
			// it.
			UpdateCurrentToolTip();
		} 
		#endregion //OnLoaded

		#region OnGotFocus

		/// <summary>
		/// Invoked when an unhandled System.Windows.UIElement.GotFocus routed event reaches an
		/// element in its route that is derived from this class. Implement this method to
		/// add class handling for this event.
		/// </summary>
		/// <param name="e">The System.Windows.RoutedEventArgs that contains the event data.</param>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus(e);

			// Select everything only when the unfocused text was cut off; untrimmed text is not
			// selected here even with SelectOnFocus.Always.
			if (this.SelectOnFocus == SelectOption.Always && _unfocusedTextBlock != null && IsTrimmed(_unfocusedTextBlock))
			{
				this.SelectAll();
			}
		} 
		#endregion //OnGotFocus

		#region OnTextChanged
		/// <summary>
		/// Called when the text of the textbox has changed.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">Event data associated with the event.</param>
		protected override void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			base.OnTextChanged(sender, e);
			// Re-evaluate on every edit so the trimmed tool tip is formatted with the current
			// text.
			UpdateCurrentToolTip();
		} 
		#endregion //OnTextChanged

		#endregion //Base class overrides

		#region Properties

		#region Public Properties

		#region FocusedBorderThickness

		/// <summary>
		/// Gets/sets a value that represents the border thickness of the EditInPlaceWatermarkedTextBox
		/// when it has focus.
		/// </summary>
		/// <seealso cref="FocusedBorderThicknessProperty"/>
		/// <seealso cref="BorderThickness"/>
		public Thickness FocusedBorderThickness
		{
			get
			{
				return (Thickness)this.GetValue(FocusedBorderThicknessProperty);
			}
			set
			{
				this.SetValue(FocusedBorderThicknessProperty, value);
			}
		}

		#endregion //FocusedBorderThickness

		#region TrimmedToolTip

		/// <summary>
		/// Gets/sets the tool tip of the edit control if the field value is trimmed.
		/// </summary>
		/// <seealso cref="TrimmedToolTipProperty"/>
		public string TrimmedToolTip
		{
			get { return (string)this.GetValue(TrimmedToolTipProperty); }
			set { this.SetValue(TrimmedToolTipProperty, value); }
		}

		#endregion //TrimmedToolTip

		#region ToolTip

		/// <summary>
		/// Gets/sets the tool tip of the Data card field.
		///</summary>
		public object ToolTip
		{
			get { return this.GetValue(ToolTipProperty); }
			set { this.SetValue(ToolTipProperty, value); }
		}

		#endregion //ToolTip

		#region CurrentToolTip

		/// <summary>
		/// Returns the current tool tip of the control.
		/// </summary>
		/// <seealso cref="CurrentToolTipProperty"/>
		public object CurrentToolTip
		{
			get { return this.GetValue(CurrentToolTipProperty); }
			// Only UpdateCurrentToolTip writes this; it switches between ToolTip and the formatted
			// TrimmedToolTip.
			private set { this.SetValue(CurrentToolTipProperty, value); }
		}

		#endregion //CurrentToolTip

		#endregion //Public Properties

		#endregion //Properties

		#region Methods

		#region Private Methods

		#region IsTrimmed
		/// <summary>
		/// Returns false when trimming is not CharacterEllipsis or the block has no
		/// FrameworkElement parent, so an unattached block never counts as trimmed.
		/// </summary>
		private static bool IsTrimmed(TextBlock textBlock)
		{
			// We need to check text trimming and not simply use the arrange size because the latter will result in a true value if
			// our textblock is not hooked up (e.g. we're off screen or something).
			if (textBlock.TextTrimming == TextTrimming.CharacterEllipsis)
			{
				// the textblock has a horizontal alignment of stretch so if the actual width is > than that of the outer panel
				// the text must have been trimmed.
				var parentElement = VisualTreeHelper.GetParent(textBlock) as FrameworkElement;
				if (parentElement != null)
					return textBlock.ActualWidth > parentElement.ActualWidth;
			}

			return false;

		}
		#endregion //IsTrimmed

		#region OnToolTipChanged
		/// <summary>
		/// Shared by ToolTip and TrimmedToolTip so a change to either recomputes CurrentToolTip.
		/// </summary>
		private static void OnToolTipChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((EditInPlaceWatermarkedTextBox)d).UpdateCurrentToolTip();
		}
		#endregion //OnToolTipChanged
		#region UpdateCurrentToolTip
		private void UpdateCurrentToolTip()
		{
			// TrimmedToolTip is a composite format string and {0} receives the unfocused text,
			// e.g. "Value: {0}" with "Quarterly totals" gives "Value: Quarterly totals". A stray
			// brace makes String.Format throw FormatException. Null or empty falls back to
			// ToolTip.
			if (!String.IsNullOrEmpty(this.TrimmedToolTip) &&
				_unfocusedTextBlock != null && IsTrimmed(_unfocusedTextBlock))
			{
				this.CurrentToolTip = String.Format(CultureInfo.CurrentUICulture, this.TrimmedToolTip, _unfocusedTextBlock.Text);
			}
			else
			{
				this.CurrentToolTip = this.ToolTip;
			}
		}
		#endregion //UpdateCurrentToolTip

		#endregion //Private Methods

		#endregion //Methods


	}
}

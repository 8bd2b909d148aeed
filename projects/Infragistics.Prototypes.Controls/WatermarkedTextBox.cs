using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Infragistics.Prototypes.Controls
{
	/// <summary>
	/// A Textbox with Support for a Watermark/Hint value.
	/// </summary>
	[TemplateVisualState(Name = WatermarkedTextBox.StateUnfocused, GroupName = WatermarkedTextBox.GroupFocus)]
	[TemplateVisualState(Name = WatermarkedTextBox.StateNormal, GroupName = WatermarkedTextBox.GroupCommon)]
	[TemplateVisualState(Name = WatermarkedTextBox.StateMouseOver, GroupName = WatermarkedTextBox.GroupCommon)]
	[TemplateVisualState(Name = WatermarkedTextBox.StateUnwatermarked, GroupName = WatermarkedTextBox.GroupWatermark)]
	[TemplatePart(Name = WatermarkedTextBox.ElementContentName, Type = typeof(FrameworkElement))]
	[TemplateVisualState(Name = WatermarkedTextBox.StateWatermarked, GroupName = WatermarkedTextBox.GroupWatermark)]
	[TemplateVisualState(Name = WatermarkedTextBox.StateDisabled, GroupName = WatermarkedTextBox.GroupCommon)]
	[TemplateVisualState(Name = WatermarkedTextBox.StateFocused, GroupName = WatermarkedTextBox.GroupFocus)]
	public class WatermarkedTextBox : ExtendedTextBox
	{
		/// <summary>
		/// Identifies the WatermarkText dependency property.
		/// </summary>
		public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(object), typeof(WatermarkedTextBox), new PropertyMetadata(SR.WatermarkedTextBox_DefaultWatermarkText, OnWatermarkTextPropertyChanged));

		/// <summary>
		/// Identifies the HideWatermark dependency property.
		/// </summary>
		public static readonly DependencyProperty HideWatermarkProperty = DependencyProperty.Register("HideWatermark", typeof(bool), typeof(WatermarkedTextBox), new PropertyMetadata(OnHideWatermarkPropertyChanged));

		/// <summary>
		/// Identifies the ShowWatermarkWhenFocusedProperty dependency property.
		/// </summary>
		public static readonly DependencyProperty ShowWatermarkWhenFocusedProperty = DependencyProperty.Register("ShowWatermarkWhenFocused", typeof(bool), typeof(WatermarkedTextBox), new PropertyMetadata(false));

		/// <summary>
		/// Common State Group
		/// </summary>
		public const string GroupCommon = "CommonStates";

		/// <summary>
		/// Focus State Group
		/// </summary>
		public const string GroupFocus = "FocusStates";

		/// <summary>
		/// Selection State Group
		/// </summary>
		public const string GroupSelection = "SelectionStates";

		/// <summary>
		/// Watermark State Group
		/// </summary>
		public const string GroupWatermark = "WatermarkStates";

		/// <summary>
		/// Disabled State Group
		/// </summary>
		public const string StateDisabled = "Disabled";

		/// <summary>
		/// Focused State Group
		/// </summary>
		public const string StateFocused = "Focused";

		/// <summary>
		/// MouseOver State Group
		/// </summary>
		public const string StateMouseOver = "MouseOver";

		/// <summary>
		/// Normal State Group
		/// </summary>
		public const string StateNormal = "Normal";

		/// <summary>
		/// Unfocused State Group
		/// </summary>
		public const string StateUnfocused = "Unfocused";

		/// <summary>
		/// Unwatermarked State Group
		/// </summary>
		public const string StateUnwatermarked = "Unwatermarked";

		/// <summary>
		/// Watermarked State Group
		/// </summary>
		public const string StateWatermarked = "Watermarked";

		private const string ElementContentName = "Watermark";

		/// <summary>
		/// Used to indicate whether the mouse is in the MouseOver state.
		/// </summary>
		private bool _isHovered;

		/// <summary>
		/// Initializes a new instance of the <see cref="WatermarkedTextBox"/> class.
		/// </summary>
		public WatermarkedTextBox()
		{
			this.DefaultStyleKey = typeof(WatermarkedTextBox);
			this.IsEnabled = true;

			this.MouseEnter += OnMouseEnter;
			this.MouseLeave += OnMouseLeave;
			// Reapplies the template and watermark state on load, because properties may have been
			// set before the template existed.
			this.Loaded += OnLoaded;
			// Disabled, MouseOver and Normal are recomputed in UpdateCommonVisualState.
			this.IsEnabledChanged += OnIsEnabledChanged;
		}

		/// <summary>
		/// Gets or sets whether the text should be cleared only when the user presses
		/// a key
		/// </summary>
		public bool ShowWatermarkWhenFocused
		{
			// When true, the watermark stays visible in a focused empty box until text appears.
			get { return (bool)this.GetValue(ShowWatermarkWhenFocusedProperty); }
			set { this.SetValue(ShowWatermarkWhenFocusedProperty, value); }
		}

		/// <summary>
		/// Gets or sets the text to display when the TextBox does not contain or is
		/// not focused
		/// </summary>
		public object WatermarkText
		{
			// Typed as object, so a string or a control can serve as the watermark. A Control is
			// also taken out of the tab order.
			get { return this.GetValue(WatermarkTextProperty); }
			set { this.SetValue(WatermarkTextProperty, value); }
		}

		/// <summary>
		/// Gets or sets whether the watermark should be hidden
		/// </summary>
		public bool HideWatermark
		{
			get { return (bool)this.GetValue(HideWatermarkProperty); }
			set { this.SetValue(HideWatermarkProperty, value); }
		}

		/// <summary>
		/// Builds the visual tree for the control when a new template is applied.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// No transitions, so the initial watermark state appears without animation.
			this.UpdateWatermarkVisualState(false);
		}

		/// <summary>
		/// Called when this TextBox is loaded.  Reapplies the template.
		/// </summary>
		/// <param name="sender">The object where the event handler is attached.</param>
		/// <param name="e">The event data.</param>
		protected virtual void OnLoaded(object sender, RoutedEventArgs e)
		{
			// If the template is already applied, ApplyTemplate does nothing, and the state update
			// still runs.
			this.ApplyTemplate();
			this.UpdateWatermarkVisualState(false);
		}

		/// <summary>
		/// OnKeyDown function for handling watermark label.
		/// </summary>
		/// <param name="e">Key Arguments.</param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Home and End move the caret and are marked handled, so they do not bubble to
			// containing controls. The text is unchanged, so the watermark state is not
			// recomputed.
			if (e.Key == Key.Home || e.Key == Key.End)
			{
				base.OnKeyDown(e);
				e.Handled = true;
				return;
			}

			// The base may blur on Enter or restore text on Escape, so the watermark state is
			// updated afterwards.
			base.OnKeyDown(e);
			this.UpdateWatermarkVisualState(true);
		}

		/// <summary>
		/// Handles the focus lost state.
		/// </summary>
		/// <param name="e">Event Arguments.</param>
		protected override void OnLostFocus(RoutedEventArgs e)
		{
			base.OnLostFocus(e);

			// Recomputed after the base handling, which clears the Escape snapshot.
			this.UpdateWatermarkVisualState(true);
			VisualStateManager.GoToState(this, StateUnfocused, true);
		}

		/// <summary>
		/// Handles the on got focus state.
		/// </summary>
		/// <param name="e">Event Argument.</param>
		protected override void OnGotFocus(RoutedEventArgs e)
		{
			base.OnGotFocus(e);

			this.UpdateWatermarkVisualState(true);
			VisualStateManager.GoToState(this, StateFocused, true);
		}

		//When the text changes the watermark state is updated
		protected override void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			// The base records the text for the undo check. This runs for programmatic changes
			// too, such as the Escape restore.
			base.OnTextChanged(sender, e);
			this.UpdateWatermarkVisualState(true);
		}

		/// <summary>
		/// Handles changes to the HideWatermark property.
		/// </summary>
		/// <param name="sender">
		/// The TextBox that raised the change.
		/// </param>
		/// <param name="args">
		/// The event data.
		/// </param>
		private static void OnHideWatermarkPropertyChanged(
			DependencyObject sender,
			DependencyPropertyChangedEventArgs args)
		{
			WatermarkedTextBox source = (WatermarkedTextBox)sender;
			source.UpdateWatermarkVisualState(true);
		}

		/// <summary>
		/// Handles changes to the WatermarkText property.
		/// </summary>
		/// <param name="sender">
		/// The TextBox that raised the change.
		/// </param>
		/// <param name="args">
		/// The event data.
		/// </param>
		private static void OnWatermarkTextPropertyChanged(
			DependencyObject sender,
			DependencyPropertyChangedEventArgs args)
		{
			WatermarkedTextBox source = (WatermarkedTextBox)sender;
			source.OnWatermarkTextChanged();
		}

		/// <summary>
		/// Updates the watermark visual state.
		/// </summary>
		/// <param name="useTransitions">
		/// Indicates whether to use transitions when updating the visual state.
		/// </param>
		private void UpdateWatermarkVisualState(bool useTransitions)
		{
			// Watermarked only if all of these hold: WatermarkText is not null, Text is null or
			// empty, HideWatermark is false, and the box is unfocused or ShowWatermarkWhenFocused
			// is set. Example: a focused empty box with ShowWatermarkWhenFocused false shows
			// Unwatermarked. An empty WatermarkText string still counts as present.
			if (this.WatermarkText != null && string.IsNullOrEmpty(this.Text) && !this.HideWatermark &&
				(this.ShowWatermarkWhenFocused || FocusManager.GetFocusedElement() != this))
			{
				VisualStateManager.GoToState(this, StateWatermarked, useTransitions);
			}
			else
			{
				VisualStateManager.GoToState(this, StateUnwatermarked, useTransitions);
			}
		}

		/// <summary>
		/// Updates the common visual state.
		/// </summary>
		private void UpdateCommonVisualState()
		{
			// Disabled takes precedence over hover.
			if (!this.IsEnabled)
			{
				VisualStateManager.GoToState(this, StateDisabled, true);
			}
			else if (this._isHovered)
			{
				VisualStateManager.GoToState(this, StateMouseOver, true);
			}
			else
			{
				VisualStateManager.GoToState(this, StateNormal, true);
			}
		}

		/// <summary>
		/// Called when the mouse enters the control.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event Arguments.</param>
		private void OnMouseEnter(object sender, MouseEventArgs e)
		{
			// Recorded even while disabled, so re-enabling restores MouseOver when the pointer is
			// still over the box.
			this._isHovered = true;
			this.UpdateCommonVisualState();
		}

		/// <summary>
		/// Called when the mouse leaves the control.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event Arguments.</param>
		private void OnMouseLeave(object sender, MouseEventArgs e)
		{
			this._isHovered = false;
			this.UpdateCommonVisualState();
		}

		/// <summary>
		/// Called when the control's IsEnabled property changes.
		/// </summary>
		/// <param name="sender">Object that raised the event.</param>
		/// <param name="e">Event Arguments.</param>
		private void OnIsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Blur in ExtendedTextBox toggles IsEnabled, so this runs twice and ends in MouseOver
			// or Normal.
			this.UpdateCommonVisualState();
		}

		/// <summary>
		/// Called when the control's WatermarkText property changes.
		/// </summary>
		private void OnWatermarkTextChanged()
		{
			Control watermarkHoster = this.WatermarkText as Control;
			if (watermarkHoster != null)
			{
				// A Control used as the watermark is kept out of the tab order, so Tab never lands
				// on it.
				watermarkHoster.IsTabStop = false;
			}

			// No transitions, so a new watermark appears at once.
			this.UpdateWatermarkVisualState(false);
		}
	}
}

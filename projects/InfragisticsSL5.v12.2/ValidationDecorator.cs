using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Controls.Primitives
{
	/// <summary>
	/// Provides custom tooltip functionality on error for a validatable control.
	/// </summary>
	[TemplateVisualState(Name = "Open", GroupName = "OpenStates")]
	[TemplateVisualState(Name = "Closed", GroupName = "OpenStates")]
	[TemplateVisualState(Name = "Error", GroupName = "ErrorStates")]
	[TemplateVisualState(Name = "NoError", GroupName = "ErrorStates")]
	public class ValidationDecorator : ContentControl
	{
		#region Private Members

		private FrameworkElement _templatedParent;
		private WeakEventHandler<ValidationDecorator, FrameworkElement, ValidationErrorEventArgs> _errorEventHandler;
		private WeakEventHandler<ValidationDecorator, FrameworkElement, RoutedEventArgs> _gotFocusHandler;
		private WeakEventHandler<ValidationDecorator, FrameworkElement, RoutedEventArgs> _lostFocusHandler;

		#endregion

		#region Dependency Property Fields

		/// <summary>
		/// These are read-only from outside; only this class sets them through the keys, in
		/// response to validation events from the templated parent.
		/// </summary>
		private static readonly DependencyPropertyKey ErrorContentPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("ErrorContent", typeof(object), typeof(ValidationDecorator), null, null);

		/// <summary>
		/// Identifies the <see cref="ErrorContent"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ErrorContentProperty = ErrorContentPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="ErrorForeground"/> dependency property
		/// </summary>
		public static readonly DependencyProperty ErrorForegroundProperty =
			DependencyPropertyUtilities.Register("ErrorForeground", typeof(Brush), typeof(ValidationDecorator), null,
													null);

		private static readonly DependencyPropertyKey HasErrorPropertyKey =
			DependencyPropertyUtilities.RegisterReadOnly("HasError", typeof(bool), typeof(ValidationDecorator), KnownBoxes.FalseBox, null);

		/// <summary>
		/// Identifies the <see cref="HasError"/> dependency property
		/// </summary>
		public static readonly DependencyProperty HasErrorProperty = HasErrorPropertyKey.DependencyProperty;

		/// <summary>
		/// Identifies the <see cref="IsToolTipOpen"/> dependency property
		/// </summary>
		public static readonly DependencyProperty IsToolTipOpenProperty = DependencyPropertyUtilities.Register
			(
				"IsToolTipOpen",
				typeof (bool),
				typeof (ValidationDecorator),
				DependencyPropertyUtilities.CreateMetadata(KnownBoxes.FalseBox, OnIsToolTipOpenChanged)
			);
		#endregion //Dependency Property Fields

		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ValidationDecorator"/> class.
		/// </summary>
		public ValidationDecorator()
		{
			this.DefaultStyleKey = typeof(ValidationDecorator);
			// The decorator only wraps a validatable control and must not take a tab stop of its
			// own.
			this.IsTabStop = false;
		}
		#endregion  // Constructors

		#region Base class overrides

		#region OnApplyTemplate
		/// <summary>
		/// Invoked when the underlying <see cref="System.Windows.Controls.Control"/> has loaded its template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			FrameworkElement templatedParent = PresentationUtilities.GetTemplatedParent(this) as FrameworkElement;

			// Handlers and error state are rebuilt only when the templated parent actually
			// changes, so reapplying the same template keeps the current error and tooltip state.
			if (templatedParent != _templatedParent)
			{
				// call Detach before null'ing the _errorEventHandler member
				if (_errorEventHandler != null)
				{
					_errorEventHandler.Detach();
					_errorEventHandler = null;
				}

				// The old parent's error must not carry over to the new one. Clearing also sets
				// IsToolTipOpen to false and moves to the NoError and Closed states.
				this.ClearErrorState();

				if (_gotFocusHandler != null)
				{
					_gotFocusHandler.Detach();
					_gotFocusHandler = null;
				}

				if (_lostFocusHandler != null)
				{
					_lostFocusHandler.Detach();
					_lostFocusHandler = null;
				}

				// This may be null, and then no events are hooked and the decorator stays in the
				// NoError and Closed states.
				_templatedParent = templatedParent;

				if (_templatedParent != null)
				{
					// Use a WeakEventHandler since we are attaching to the passed in element
					_errorEventHandler = new WeakEventHandler<ValidationDecorator, FrameworkElement, ValidationErrorEventArgs>(
						this,
						_templatedParent,
						(instance, s, e) => instance.OnBindingValidationError(s, e),
						(weakHandler, eventSource) =>eventSource.BindingValidationError -= weakHandler.OnEvent);

					_templatedParent.BindingValidationError += _errorEventHandler.OnEvent;

					// Use a WeakEventHandler since we are attaching to the passed in element
					_gotFocusHandler = new WeakEventHandler<ValidationDecorator, FrameworkElement, RoutedEventArgs>(
						this,
						_templatedParent,
						(instance, s, e) => instance.OnFocusChanged(s, e),
						(weakHandler, eventSource) =>eventSource.GotFocus -= weakHandler.OnEvent);
					
					_templatedParent.GotFocus += _gotFocusHandler.OnEvent;

					// Use a WeakEventHandler since we are attaching to the passed in element
					_lostFocusHandler = new WeakEventHandler<ValidationDecorator, FrameworkElement, RoutedEventArgs>(
						this,
						_templatedParent,
						(instance, s, e) => instance.OnFocusChanged(s, e),
						(weakHandler, eventSource) =>eventSource.LostFocus -= weakHandler.OnEvent);

					_templatedParent.LostFocus += _lostFocusHandler.OnEvent;
				}
			}

			// This runs on every template application, even when the parent is unchanged, so a new
			// template starts in the current states without transitions.
			this.UpdateVisualStates(false);
		}
		#endregion  // OnApplyTemplate

		#endregion  // Base class overrides

		#region Public Properties

		#region ErrorContent
		/// <summary>
		/// Returns the error content of the underlying validatable control.
		/// </summary>
		/// <seealso cref="Validation"/>
		public object ErrorContent
		{
			get { return this.GetValue(ErrorContentProperty); }
			internal set { this.SetValue(ErrorContentPropertyKey, value); }
		}
		#endregion  // ErrorContent

		#region ErrorForeground
		/// <summary>
		/// Gets or sets the brush used for the error content.
		/// </summary>
		public Brush ErrorForeground
		{
			get { return (Brush)this.GetValue(ErrorForegroundProperty); }
			set { this.SetValue(ErrorForegroundProperty, value); }
		}
		#endregion  // ErrorForeground

		#region HasError
		/// <summary>
		/// Returns a value indicating whether the underlying template parent has an error.
		/// </summary>
		/// <seealso cref="ErrorContent"/>
		/// <seealso cref="Validation"/>
		public bool HasError
		{
			get { return (bool)this.GetValue(HasErrorProperty); }
			internal set { this.SetValue(HasErrorPropertyKey, value); }
		}
		#endregion  // HasError

		#region IsToolTipOpen
        private static void OnIsToolTipOpenChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ValidationDecorator td = target as ValidationDecorator;

            if (td != null)
            {
                // Setting IsToolTipOpen to true is kept only while focus is inside the parent and
                // an error exists; otherwise the value is recomputed as closed.
                td.VerifyIsTooltipOpen(true, true);
            }
        }

		/// <summary>
		/// Returns true if the tooltip is open; otherwise returns false.
		/// </summary>
		public bool IsToolTipOpen
		{
			get { return (bool)this.GetValue(IsToolTipOpenProperty); }
			set { this.SetValue(IsToolTipOpenProperty, value); }
		}
		#endregion // IsToolTipOpen

		#endregion  // Public Properties

		#region Private Methods

		#region ClearErrorState
		private void ClearErrorState()
		{
			this.ClearValue(ErrorContentPropertyKey);
			this.ClearValue(HasErrorPropertyKey);
			// SetValue is used here, not ClearValue, so the change callback runs and a local false
			// overrides any style value.
			this.SetValue(IsToolTipOpenProperty, KnownBoxes.FalseBox);
			this.UpdateVisualStates(false);
		}
		#endregion  // ClearErrorState

		#region OnBindingValidationError
		private void OnBindingValidationError(object sender, ValidationErrorEventArgs e)
		{
			// Any action other than Added clears both values, even when the control still holds
			// other errors. ErrorContent always reflects the most recently added error.
			if (e.Action == ValidationErrorEventAction.Added)
			{
				this.HasError = true;
				this.ErrorContent = e.Error.ErrorContent;
			}
			else
			{
				this.ClearValue(HasErrorPropertyKey);
				this.ClearValue(ErrorContentPropertyKey);
			}

			// Visual states are skipped here and updated once below with transitions, so the error
			// and tooltip states change together.
			this.VerifyIsTooltipOpen(false, false);
			this.UpdateVisualStates(true);
		}
		#endregion  // OnBindingValidationError

		#region OnFocusChanged
		private void OnFocusChanged(object sender, RoutedEventArgs e)
		{
			// GotFocus and LostFocus both come here; the focused element is queried again instead
			// of trusting the event, so either event leads to the same result.
			this.VerifyIsTooltipOpen(true, false);
		}
		#endregion  // OnFocusChanged

		#region UpdateVisualStates
		private void UpdateVisualStates(bool transition)
		{
			if (this.HasError)
				VisualStateUtilities.GoToState(this, transition, "Error");
			else
				VisualStateUtilities.GoToState(this, transition, "NoError");

			if (this.IsToolTipOpen)
				VisualStateUtilities.GoToState(this, transition, "Open");
			else
				VisualStateUtilities.GoToState(this, transition, "Closed");
		}
		#endregion  // UpdateVisualStates

		#region VerifyIsTooltipOpen
		private void VerifyIsTooltipOpen(bool updateVisualStates, bool calledFronIsOpneChanged)
		{
			bool shouldOpen = false;

			// Only keyboard focus on the templated parent itself or on an element inside it
			// counts; focus anywhere else always leaves the tooltip closed.
			FrameworkElement focusedElement = PresentationUtilities.GetElementWithKeyboardFocus() as FrameworkElement;

			if (focusedElement != null &&
				((object)_templatedParent == (object)focusedElement || PresentationUtilities.IsAncestorOf(_templatedParent, focusedElement)))
			{
				shouldOpen = this.HasError;

				// Use a WeakEventHandler since we are attaching to the passed in element
				if(_lostFocusHandler == null || _lostFocusHandler.EventSource != focusedElement)
				{
					if (_lostFocusHandler != null)
						_lostFocusHandler.Detach();

					_lostFocusHandler = new WeakEventHandler<ValidationDecorator, FrameworkElement, RoutedEventArgs>(
						this,
						focusedElement,
						(instance, s, e) => instance.OnFocusChanged(s, e),
						(weakHandler, eventSource) =>eventSource.LostFocus -= weakHandler.OnEvent);

					focusedElement.LostFocus += _lostFocusHandler.OnEvent;
				}
			}

			// When called from the IsToolTipOpen change callback, a false result never overwrites
			// the property, which keeps the callback from resetting a value that was just set. A
			// true result is still written.
			if (shouldOpen || !calledFronIsOpneChanged)
				this.IsToolTipOpen = shouldOpen;

			if (updateVisualStates)
				this.UpdateVisualStates(true);
		}
		#endregion  // VerifyIsTooltipOpen

		#endregion  // Private Methods
	}
}

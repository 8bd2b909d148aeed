namespace Infragistics.Prototypes.Extensions
{
	using System;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using Microsoft.Expression.Interactivity.Core;
	using System.Windows.Input;
	using System.Windows.Markup;

	/// <summary>
	/// Markup extension used to create delegates for functions/events on arbitrary objects
	/// which, when converted to delegates, will execute the functions.
	/// </summary>
	public class Trigger : MarkupExtension
	{
		/// <summary>
		/// When Focus equals this value, the trigger focuses its own target instead of looking up a
		/// named element.
		/// </summary>
		private const string SelfName = "_self";

		/// <summary>
		/// Method info for handler
		/// </summary>
		private static readonly MethodInfo _HandlerMethodInfo = typeof(Trigger).GetMethod
		(
			"Handler",
			BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.ExactBinding,
			null,
			new System.Type[] { typeof(object), typeof(EventArgs), },
			null
		);

		/// <summary>
		/// Holder object for items that need to be bound
		/// </summary>
		private BindingTarget _bindingTarget;

		/// <summary>
		/// Constructor
		/// </summary>
		public Trigger()
		{
			// Goes through the IsEnabled setter, so every Trigger owns a BindingTarget from
			// construction. That is why Handler can read _bindingTarget.CommandArgumentBinding
			// without a null check.
			IsEnabled = true;
		}

		/// <summary>
		/// Element (or element name) to focus when this Trigger fires
		/// </summary>
		public string Focus
		{
			get;
			set;
		}

		/// <summary>
		/// State to display when this Trigger fires
		/// </summary>
		public string State
		{
			get;
			set;
		}

		/// <summary>
		/// State to display when IsEnabled is true
		/// </summary>
		public string DefaultEnabledState
		{
			get;
			set;
		}

		/// <summary>
		/// State to display when IsEnabled is false
		/// </summary>
		public string DefaultDisabledState
		{
			get;
			set;
		}

		/// <summary>
		/// Target object.
		/// </summary>
		/// <remarks>This is detected from the binding expression, it should rarely be necessary to set this explicitly</remarks>
		public DependencyObject Target
		{
			get;
			set;
		}

		/// <summary>
		/// Whether or not this Trigger is enabled.
		/// </summary>
		/// <remarks>This must be bound in XAML under normal circumstances</remarks>
		public object IsEnabled
		{
			// The getter always returns null. These properties are only set from XAML, and their
			// values live in the BindingTarget.
			get
			{
				return null;
			}

			set
			{
				if (_bindingTarget == null)
				{
					_bindingTarget = new BindingTarget(this);
				}

				Binding enabledBinding = value as Binding;
				if (enabledBinding != null)
				{
					_bindingTarget.IsTriggerEnabledBinding = enabledBinding;
				}
				else
				{
					// A non-Binding value must be a bool or a string that parses as one; a null or
					// any other type throws here.
					_bindingTarget.IsTriggerEnabled = value is string ? bool.Parse((string)value) : (bool)value;
				}
			}
		}

		/// <summary>
		/// Command to enable
		/// </summary>
		/// <remarks>Must be an ICommand, an Action, or a binding against one of those</remarks>
		public object Command
		{
			get
			{
				return null;
			}

			set
			{
				if (_bindingTarget == null)
				{
					_bindingTarget = new BindingTarget(this);
				}

				// A plain string is read as a binding path, so Command="Save" binds to the Save
				// member of the data context.
				string commandString = value as string;
				if (commandString != null)
				{
					value = new Binding(commandString);
				}

				Binding commandBinding = value as Binding;
				if (commandBinding != null)
				{
					_bindingTarget.CommandBinding = commandBinding;
				}
				else if (value is ICommand || value is Action || value == null)
				{
					_bindingTarget.Command = value;
				}
				else
				{
					throw new ArgumentException("Command must be a binding or a literal pointing to an ICommand or Action");
				}
			}
		}

		/// <summary>
		/// Command argument
		/// </summary>
		public object CommandArgument
		{
			get
			{
				return null;
			}

			set
			{
				if (_bindingTarget == null)
				{
					_bindingTarget = new BindingTarget(this);
				}

				// Any non-Binding value is stored as is, including null.
				Binding argumentBinding = value as Binding;
				if (argumentBinding != null)
				{
					_bindingTarget.CommandArgumentBinding = argumentBinding;
				}
				else
				{
					_bindingTarget.CommandArgument = value;
				}
			}
		}

		/// <summary>
		/// Returns whether or not this trigger is enabled
		/// </summary>
		private bool IsTriggerEnabled
		{
			get
			{
				// With no holder the trigger counts as enabled, which matches the holder's default
				// of true.
				return _bindingTarget == null || _bindingTarget.IsTriggerEnabled;
			}
		}

		/// <summary>
		/// Returns the command value
		/// </summary>
		private object CommandValue
		{
			get
			{
				if (_bindingTarget == null)
				{
					return null;
				}

				return _bindingTarget.Command;
			}
		}

		/// <summary>
		/// Called by WPF when it wants us to generate a value
		/// </summary>
		/// <param name="serviceProvider">Service provider</param>
		/// <returns>The appropriate delegate</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unmanaged code catch should catch everything")]
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			IProvideValueTarget provideValueTarget = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
			if (provideValueTarget != null)
			{
				// TargetObject is not always a DependencyObject; the as-cast leaves Target null in
				// that case.
				this.Target = provideValueTarget.TargetObject as DependencyObject;
				// GetTargetElement calls an extension on Target even when Target is null. Whether
				// that returns null depends on that extension.
				FrameworkElement targetElement = GetTargetElement();
				if (targetElement != null)
				{
					// Attach copies the element's DataContext now and follows later changes, so
					// the relative bindings resolve against the same view model as the element.
					if (_bindingTarget != null)
					{
						// Set up binding support
						_bindingTarget.Attach(targetElement);
					}

					if (Target == null)
					{
						// It is legal for the target of a ContentTrigger to be null initially because some
						// other action will set the target code inserted into the target XAML
						Target = targetElement;
					}

					// The bindings are applied on Loaded and cleared on Unloaded, so a reused
					// element rebinds each time it is loaded.
					if (_bindingTarget != null)
					{
						// We couldn't resolve the target earlier so we couldn't register for Unloaded events.  We can do
						// that now once we know what the target is
						targetElement.Loaded += this.OnTargetLoad;
						targetElement.Unloaded += this.OnTargetUnload;
					}
				}

				EventInfo ev = provideValueTarget.TargetProperty as EventInfo;
				if (Target != null && ev != null)
				{
					// Only event targets get a delegate. Handler takes (object, EventArgs), so any
					// event whose args derive from EventArgs can bind to it through delegate
					// contravariance.
					return  Delegate.CreateDelegate(ev.EventHandlerType, this, _HandlerMethodInfo);
				}
			}

			// Returning null for a non-event property leaves that property unset.
			return null;
		}

		/// <summary>
		/// Actual event handler that we expose as a delegate
		/// </summary>
		/// <param name="sender">Object raising the event</param>
		/// <param name="e">Event arguments</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Unmanaged code catch should catch everything")]
		private void Handler(object sender, EventArgs e)
		{
			if (IsTriggerEnabled)
			{
				// Focus takes priority. When it is set, State and Command are ignored for this
				// firing.
				if (!string.IsNullOrEmpty(Focus))
				{
					if (Target != null)
					{
						// Find the element to focus
						Control focusElement;
						if (Focus == SelfName)
						{
							focusElement = Target as Control;
						}
						else
						{
							// FindName searches the name scope of the target element. A missing
							// name, or an element that is not a Control, is skipped silently.
							focusElement = this.GetTargetElement().FindName(Focus) as Control;
						}

						// Focus it now
						if (focusElement != null)
						{
							focusElement.Focus();
						}
					}
				}
				else
				{
					// The state change runs before the command, so the visual feedback shows even
					// when CanExecute then returns false.
					if (!string.IsNullOrEmpty(State))
					{
						GoToElementState(GetTargetElement(), State);
					}

					object command = CommandValue;
					if (command != null)
					{
						ICommand icommand = command as ICommand;
						if (icommand != null)
						{
							object argument;
							if (_bindingTarget.CommandArgumentBinding != null)
							{
								// Always respect the value bound by _bindingTarget.
								argument = _bindingTarget.CommandArgument;
							}
							else
							{
								// If the argument isn't bound (which implies the user specified a literal),
								// prefer the standard provider.  If that's *also* null, use the event args
								// which is the legacy approximation used when no arguments are specified
								argument = _bindingTarget.CommandArgument ?? e;
							}

							// CanExecute is checked on every firing with the same argument that is
							// passed to Execute.
							if (icommand.CanExecute(argument))
							{
								icommand.Execute(argument);
							}
						}
						else
						{
							// An Action receives no argument. CommandArgument applies only to an
							// ICommand.
							Action action = command as Action;
							if (action != null)
							{
								action();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Called when the enabled state changes
		/// </summary>
		private void RefreshEnabled()
		{
			// Runs on Loaded and on every change of the enabled value. Each empty default state is
			// skipped.
			if (IsTriggerEnabled)
			{
				if (!string.IsNullOrEmpty(DefaultEnabledState))
				{
					GoToElementState(this.GetTargetElement(), DefaultEnabledState);
				}
			}
			else
			{
				if (!string.IsNullOrEmpty(DefaultDisabledState))
				{
					GoToElementState(GetTargetElement(), DefaultDisabledState);
				}
			}
		}

		/// <summary>
		/// Gets the target FrameworkElement, if applicable
		/// </summary>
		/// <returns>Target FrameworkElement, or null</returns>
		private FrameworkElement GetTargetElement()
		{
			FrameworkElement el = Target as FrameworkElement;
			if (el != null)
			{
				return el;
			}

			// Used when Target is not itself a FrameworkElement: the nearest FrameworkElement
			// ancestor in the visual tree stands in for it.
			return Target.FindVisualAncestorByType<FrameworkElement>();
		}

		/// <summary>
		/// Integrate with attached properties
		/// </summary>
		/// <param name="sender">Target</param>
		/// <param name="e">Event arguments</param>
		private void OnTargetLoad(object sender, EventArgs e)
		{
			if (_bindingTarget != null)
			{
				_bindingTarget.IsTriggerEnabledChanged += this.OnIsTriggerEnabledChanged;
				// The handler is attached before Bind, so the first bound enabled value raises the
				// change event. RefreshEnabled then runs again below.
				_bindingTarget.Bind();
			}

			RefreshEnabled();
		}

		/// <summary>
		/// Unload attached properties
		/// </summary>
		/// <param name="sender">Target</param>
		/// <param name="e">Event arguments</param>
		private void OnTargetUnload(object sender, EventArgs e)
		{
			if (_bindingTarget != null)
			{
				_bindingTarget.IsTriggerEnabledChanged -= this.OnIsTriggerEnabledChanged;
				// Unbind clears each bound property back to its default. Literal values set in
				// XAML are kept for the next load.
				_bindingTarget.Unbind();
			}
		}

		/// <summary>
		/// Handles changes to the trigger enabled state
		/// </summary>
		/// <param name="sender">Trigger that raised the event</param>
		/// <param name="e">Event arguments</param>
		private void OnIsTriggerEnabledChanged(object sender, EventArgs e)
		{
			RefreshEnabled();
		}

		/// <summary>
		/// Sets the specific state
		/// </summary>
		/// <param name="element">Element to go for</param>
		/// <param name="state">State to show</param>
		private void GoToElementState(FrameworkElement element, string state)
		{
			// ExtendedVisualStateManager is installed only when the element has no custom manager,
			// so an existing custom manager is kept.
			VisualStateManager visualStateManager = VisualStateManager.GetCustomVisualStateManager(element);
			if (visualStateManager == null)
			{
				visualStateManager = new ExtendedVisualStateManager();
				VisualStateManager.SetCustomVisualStateManager(element, visualStateManager);
			}

			// Passes true, so the transition to the state is animated.
			ExtendedVisualStateManager.GoToElementState(element, state, true);
		}

		/// <summary>
		/// Holder object that helps us bind to our owning trigger
		/// </summary>
		private class BindingTarget : FrameworkElement
		{
			/// <summary>
			/// Dependency property for the enabled state
			/// </summary>
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Boilerplate")]
			public static readonly DependencyProperty IsTriggerEnabledProperty = DependencyProperty.Register(
				"IsTriggerEnabled",
				typeof(bool),
				typeof(BindingTarget),
				new PropertyMetadata(true, OnIsEnabledChanged));

			/// <summary>
			/// Dependency property holder for the command
			/// </summary>
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Boilerplate")]
			public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
				"Command",
				typeof(object),
				typeof(BindingTarget),
				new PropertyMetadata(null));

			/// <summary>
			/// Dependency property holder for the command argument
			/// </summary>
			[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1623:PropertySummaryDocumentationMustMatchAccessors", Justification = "Boilerplate")]
			public static readonly DependencyProperty CommandArgumentProperty = DependencyProperty.Register(
				"CommandArgument",
				typeof(object),
				typeof(BindingTarget),
				new PropertyMetadata(null));

			/// <summary>
			/// Owning trigger
			/// </summary>
			private readonly Trigger _trigger;

			/// <summary>
			/// Event raised when the IsEnabled property changes
			/// </summary>
			private EventHandler<EventArgs> isEnabledChanged;

			/// <summary>
			/// Initializes a new instance of the BindingTarget class
			/// </summary>
			/// <param name="trigger">Owning trigger</param>
			public BindingTarget(Trigger trigger)
			{
				_trigger = trigger;
			}

			/// <summary>
			/// Event raised when the IsEnabled property changes
			/// </summary>
			public event EventHandler<EventArgs> IsTriggerEnabledChanged
			{
				add
				{
					isEnabledChanged += value;
				}

				remove
				{
					isEnabledChanged -= value;
				}
			}

			/// <summary>
			/// Gets or sets the command value
			/// </summary>
			public object Command
			{
				get
				{
					return GetValue(CommandProperty);
				}

				set
				{
					SetValue(CommandProperty, value);
				}
			}

			/// <summary>
			/// Gets or sets the command argument
			/// </summary>
			public object CommandArgument
			{
				get
				{
					return GetValue(CommandArgumentProperty);
				}

				set
				{
					SetValue(CommandArgumentProperty, value);
				}
			}

			/// <summary>
			/// Gets or sets a binding for IsTriggerEnabled
			/// </summary>
			public Binding IsTriggerEnabledBinding
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a binding for the Command property
			/// </summary>
			public Binding CommandBinding
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets a binding for the command argument
			/// </summary>
			public Binding CommandArgumentBinding
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether or not IsEnabled is valid
			/// </summary>
			public bool IsTriggerEnabled
			{
				get
				{
					return (bool)GetValue(IsTriggerEnabledProperty);
				}

				set
				{
					SetValue(IsTriggerEnabledProperty, value);
				}
			}

			/// <summary>
			/// Attaches the binding target to the target control
			/// </summary>
			/// <param name="element">Control to attach to</param>
			public void Attach(FrameworkElement element)
			{
				DataContext = element.DataContext;
				element.DataContextChanged += this.OnElementDataContextChanged;
			}

			/// <summary>
			/// Binds any binding targets to the current view model
			/// </summary>
			public void Bind()
			{
				if (IsTriggerEnabledBinding != null)
				{
					// Each binding source is adjusted against the trigger's Target before it is
					// applied; the exact adjustment is up to BindingUtils.
					this.SetBinding(IsTriggerEnabledProperty, BindingUtils.UpdateBindingSource(_trigger.Target, IsTriggerEnabledBinding));
				}

				if (CommandBinding != null)
				{
					this.SetBinding(CommandProperty, BindingUtils.UpdateBindingSource(_trigger.Target, CommandBinding));
				}

				if (CommandArgumentBinding != null)
				{
					this.SetBinding(CommandArgumentProperty, BindingUtils.UpdateBindingSource(_trigger.Target, CommandArgumentBinding));
				}
			}

			/// <summary>
			/// Unbinds any binding targets from the current view model
			/// </summary>
			public void Unbind()
			{
				if (IsTriggerEnabledBinding != null)
				{
					ClearValue(IsTriggerEnabledProperty);
				}

				if (CommandBinding != null)
				{
					ClearValue(CommandProperty);
				}

				if (CommandArgumentBinding != null)
				{
					ClearValue(CommandArgumentProperty);
				}
			}

			/// <summary>
			/// Handles changes to the IsEnabled state
			/// </summary>
			/// <param name="sender">Trigger</param>
			/// <param name="e">Event arguments</param>
			private static void OnIsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
			{
				((BindingTarget)sender).NotifyIsEnabledChanged();
			}

			/// <summary>
			/// Notifies that the IsEnabled state property toggled
			/// </summary>
			private void NotifyIsEnabledChanged()
			{
				if (isEnabledChanged != null)
				{
					isEnabledChanged(this, EventArgs.Empty);
				}
			}

			/// <summary>
			/// Called when the associated view model changes
			/// </summary>
			/// <param name="sender">Variable holder</param>
			/// <param name="e">Event arguments</param>
			private void OnElementDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
			{
				// Keeps the holder's DataContext equal to the element's, so the bindings follow a
				// view model that is replaced after load.
				DataContext = e.NewValue;
			}
		}
	}
}

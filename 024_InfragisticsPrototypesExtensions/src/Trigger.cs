/*
 * Markup extension placed on an event in XAML: ProvideValue returns a delegate to a private
 * handler, so each time the event fires the trigger either focuses a control or moves the target
 * element to a visual state and runs a command or Action. IsEnabled, Command and CommandArgument
 * accept literals or Bindings and store them on a hidden nested FrameworkElement that holds them
 * as dependency properties. That element copies the target element's DataContext, applies the
 * bindings when the element loads and clears them when it unloads. It also reports changes of the
 * enabled value, so DefaultEnabledState or DefaultDisabledState is applied.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Extensions
{
	public class Trigger : MarkupExtension
	{
        /// <summary>
        /// Value of Focus meaning "focus the Target itself" rather than look up a named element.
        /// </summary>
        private const string SelfName = "_self";

        /// <summary>
        /// Created by the first IsEnabled, Command or CommandArgument setter; the constructor's
        /// IsEnabled assignment already creates it, so instances built through that constructor
        /// have it from the start.
        /// </summary>
        private BindingTarget _bindingTarget;

		/// <summary>
		/// Assigning IsEnabled goes through the setter, which creates the binding target and stores
		/// true; a later markup value replaces it.
		/// </summary>
		public Trigger()
		{
			// enabled by default
			this.IsEnabled = true;		
		}

        /// <summary>
        /// Name of a control to focus when the event fires, or "_self" for the Target; a non-empty
        /// Focus makes the handler skip State and Command entirely.
        /// </summary>
        public string Focus { get; set; }

        /// <summary>
        /// Visual state the target element moves to each time the event fires, applied before any
        /// command runs.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Applied by RefreshEnabled when the trigger loads enabled or becomes enabled.
        /// </summary>
        public string DefaultEnabledState { get; set; }

        /// <summary>
        /// Applied by RefreshEnabled when the trigger loads disabled or becomes disabled.
        /// </summary>
        public string DefaultDisabledState { get; set; }

		/// <summary>
		/// Starting point for element lookup and for binding sources; ProvideValue sets it from the
		/// XAML target object.
		/// </summary>
		public DependencyObject Target { get; set; }

        /// <summary>
        /// Write-only for markup: the getter always returns null. A Binding is stored for later
        /// binding; any other value must be a bool or a string that parses as one, or it throws.
        /// </summary>
        public object IsEnabled
        {
            get { return null; }
            set
            {
                if (_bindingTarget == null)
                {
                    _bindingTarget = new BindingTarget(this);
                }

                Binding isEnabledBinding = value as Binding;
                if (isEnabledBinding != null)
                {
                    _bindingTarget.IsTriggerEnabledBinding = isEnabledBinding;
                }
                else
                {
                    // bool.Parse ignores case and surrounding whitespace, so "False" works; a
                    // value that is neither a bool nor a string, null included, makes the unboxing
                    // cast throw.
                    _bindingTarget.IsTriggerEnabled = value is string ? bool.Parse((string)value) : (bool)value;
                }
            }
        }

        /// <summary>
        /// Write-only like IsEnabled. A string becomes a Binding with that path, so a literal name
        /// is resolved through binding and never taken as a command object itself.
        /// </summary>
        public object Command
        {
            get { return null; }
            set
            {
                if (_bindingTarget == null)
                {
                    _bindingTarget = new BindingTarget(this);
                }

                if (value is string)
                {
                    value = new Binding((string)value);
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
                    throw new ArgumentException(@"Command must be a binding or a literal pointing to an ICommand or Action");
                }
            }
        }

        /// <summary>
        /// Write-only; a Binding is applied on load, and any other value, null included, is stored
        /// as the literal argument.
        /// </summary>
        public object CommandArgument
        {
            get { return null; }
            set
            {
                if (_bindingTarget == null)
                {
                    _bindingTarget = new BindingTarget(this);
                }

                Binding commandArgumentBinding = value as Binding;
                if (commandArgumentBinding != null)
                {
                    _bindingTarget.CommandArgumentBinding = commandArgumentBinding;
                }
                else
                {
                    _bindingTarget.CommandArgument = value;
                }
            }
        }

		#region Methods

        /// <summary>
        /// Counts as enabled when no binding target exists.
        /// </summary>
        private bool IsTriggerEnabled
        {
            get { return _bindingTarget == null || _bindingTarget.IsTriggerEnabled; }
        }

        /// <summary>
        /// Holds whatever the binding or literal supplied, either an ICommand or an Action, or
        /// null.
        /// </summary>
        private object CommandValue
        {
            get { return _bindingTarget == null ? null : _bindingTarget.Command; }
        }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
            // the value object passed in never resolves the ANY DependencyObject we need, so the following does need to be called as the value resolver
            IProvideValueTarget vt = serviceProvider.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            // Without an IProvideValueTarget service nothing can be wired, so the extension yields
            // null.
            if (vt != null)
            {
                // The TargetObject is always the object we're using as the search starting point
                this.Target = vt.TargetObject as DependencyObject;

                // get the target/current Element
                FrameworkElement element = this.GetTargetElement();

                // If we've got one configure bindings and datacontext
                if (element != null)
                {
                    if (_bindingTarget != null)
                    {
                        // Copies the element's DataContext now and follows later changes, so
                        // bindings applied on Loaded resolve against the element's data.
                        _bindingTarget.Attach(element);
                    }

                    // When the XAML target object isn't a DependencyObject, the found element
                    // becomes the Target.
                    if (this.Target == null)
                    {
                        this.Target = element;
                    }

                    // Set LOADED event handler too to get datacontext if Trigger was defined within a UserControl etc
                    if (_bindingTarget != null)
                    {
                        // Bindings are applied on Loaded and cleared on Unloaded, so they follow
                        // the element's presence in the tree; nothing here unsubscribes from these
                        // two events.
                        element.Loaded += this.OnTargetLoad;
                        element.Unloaded += this.OnTargetUnload;
                    }
                }

                // See if the target property is an EVENT
                EventInfo target = vt.TargetProperty as EventInfo;
                // Only an event target yields a handler; on an ordinary property the extension
                // returns null.
                if (this.Target != null && target != null)
                {
                    // hook up the event handler with this object to cause it to execute the trigger when triggered
                    return Delegate.CreateDelegate(target.EventHandlerType, this, _HandlerMethodInfo);
                }
            }

            // if we couldn't create a Delegate then return null
            return null;
        }
        /// <summary>
        /// Resolved once: the private instance Handler(object, EventArgs). CreateDelegate binds it
        /// to this trigger for the event's own handler type, which works while that type's
        /// arguments derive from EventArgs; renaming Handler or changing its parameters leaves this
        /// null and breaks every trigger.
        /// </summary>
        private static readonly MethodInfo _HandlerMethodInfo =
            typeof(Trigger).GetMethod("Handler", 
                                      BindingFlags.NonPublic | 
                                      BindingFlags.Instance | 
                                      BindingFlags.InvokeMethod | 
                                      BindingFlags.ExactBinding,
                                      null,
                                      new System.Type[]{ typeof(object), typeof(EventArgs) },
                                      null);

        private void Handler(object sender, EventArgs e)
        {
            // Only act if we're enabled - enabled Trigger is DEFAULT
            if (IsTriggerEnabled)
            {
                // Focus and the State/Command path exclude each other: a non-empty Focus skips
                // both, even when no control is found.
                if (!string.IsNullOrEmpty(this.Focus))
                {
                    if (this.Target != null)
                    {
                        Control focusControl;
                        // Example: Focus="_self" focuses the Target, while Focus="NameBox" looks
                        // up "NameBox" from the target element.
                        if (this.Focus == SelfName)
                        {
                            focusControl = this.Target as Control;
                        }
                        else
                        {
                            focusControl = this.GetTargetElement().FindName(this.Focus) as Control;
                        }

                        // A match that isn't a Control, or no match, does nothing.
                        if (focusControl != null)
                        {
                            focusControl.Focus();
                            return;
                        }
                    }
                }
                else
                {
                    // check to see if we want to change control state visual state
                    if (!string.IsNullOrEmpty(this.State))
                    {
                        this.GoToElementState(GetTargetElement(), this.State);
                    }

                    // check to see if we need to execute a command
                    object command = this.CommandValue;
                    if (command != null)
                    {
                        ICommand actualCommand = command as ICommand;
                        if (actualCommand != null)
                        {
                            object commandParameter;
                            // A bound argument is passed as is, even when it evaluates to null;
                            // without a binding, a null argument falls back to the event args, so
                            // a command with no CommandArgument receives e.
                            if (_bindingTarget.CommandArgumentBinding != null)
                            {
                                commandParameter = _bindingTarget.CommandArgument;
                            }
                            else
                            {
                                commandParameter = _bindingTarget.CommandArgument ?? e;
                            }
                            // When CanExecute returns false, nothing runs.
                            if (actualCommand.CanExecute(commandParameter))
                            {
                                actualCommand.Execute(commandParameter);
                                return;
                            }
                        }
                        else
                        {
                            // An Action is called without arguments; CommandArgument is not used.
                            Action actualAction = command as Action;
                            if (actualAction != null)
                            {
                                actualAction();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the default state for the current enabled value; when the name for that side is
        /// empty the visual state is left as it is.
        /// </summary>
        private void RefreshEnabled()
        {
            if (IsTriggerEnabled)
            {
                if (!string.IsNullOrEmpty(this.DefaultEnabledState))
                {
                    this.GoToElementState(GetTargetElement(), this.DefaultEnabledState);
                }
            }
            else if (!string.IsNullOrEmpty(this.DefaultDisabledState))
            {
                this.GoToElementState(GetTargetElement(), this.DefaultDisabledState);
            }
        }

        /// <summary>
        /// Returns Target when it is already a FrameworkElement, otherwise the result of the
        /// ancestor search started from Target.
        /// </summary>
        private FrameworkElement GetTargetElement()
        {   
            // The initial Referring object we found will be Element;  if its a FrameworkElement we can stop
            FrameworkElement element = this.Target as FrameworkElement;
            if (element != null)
            {
                return element;
            }

            // Otherwise search up the visual tree until we find the first containing Frameworkelement - this is where the data context should be
            return VisualTreeExtensions.FindVisualAncestorByType<FrameworkElement>(this.Target);
        }

        /// <summary>
        /// Subscribes before binding, so a bound enabled value that differs from the current one
        /// raises a refresh; the explicit RefreshEnabled afterwards covers a value that did not
        /// change.
        /// </summary>
        private void OnTargetLoad(object sender, EventArgs e)
        {
            if (_bindingTarget != null)
            {
                _bindingTarget.IsTriggerEnabledChanged += this.OnIsTriggerEnabledChanged;
                _bindingTarget.Bind();
            }
            this.RefreshEnabled();
        }

        /// <summary>
        /// ClearValue resets a bound IsTriggerEnabled to true, so such an unloaded trigger counts
        /// as enabled until it is bound again.
        /// </summary>
        private void OnTargetUnload(object sender, EventArgs e)
        {
            if (_bindingTarget != null)
            {
                _bindingTarget.IsTriggerEnabledChanged -= this.OnIsTriggerEnabledChanged;
                _bindingTarget.Unbind();
            }
        }

        private void OnIsTriggerEnabledChanged(object sender, EventArgs e)
        {
            this.RefreshEnabled();
        }

		/// <summary>
		/// Transitions are used, so defined visual transitions animate; the returned success flag
		/// is ignored.
		/// </summary>
		private void GoToElementState(FrameworkElement element, string state)
		{
			VisualStateManager.GoToElementState(element, state, true);
		}

		#endregion //Methods	

        #region BindingTarget
        /// <summary>
        /// Exists only to host dependency properties: a Binding needs a dependency-property target,
        /// and the MarkupExtension itself is not a DependencyObject.
        /// </summary>
        private class BindingTarget : FrameworkElement
        {
            private readonly Trigger _trigger;

            public BindingTarget(Trigger trigger)
            {
                _trigger = trigger;
            }

            #region IsEnabledBinding
            public bool IsTriggerEnabled
            {
                get { return (bool)this.GetValue(IsTriggerEnabledProperty); }
                set { this.SetValue(IsTriggerEnabledProperty, value); }
            }

            /// <summary>
            /// Default true, so an unbound trigger is enabled; the change callback fires only when
            /// the stored value actually changes, so setting true again raises no event.
            /// </summary>
            public static readonly DependencyProperty IsTriggerEnabledProperty = DependencyProperty.Register(
                "IsTriggerEnabled", typeof(bool), typeof(BindingTarget), new PropertyMetadata(true, OnIsEnabledChanged)
            );

            /// <summary>
            /// Kept until Bind applies it; Unbind also checks it to decide whether to clear the
            /// property.
            /// </summary>
            public Binding IsTriggerEnabledBinding { get; set; }

            public event EventHandler<EventArgs> IsTriggerEnabledChanged;

            private static void OnIsEnabledChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
            {
                ((BindingTarget)sender).NotifyIsEnabledChanged();
            }

            private void NotifyIsEnabledChanged()
            {
                EventHandler<EventArgs> handler = IsTriggerEnabledChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
            #endregion // IsEnabledBinding

            #region CommandBinding
            public object Command
            {
                get { return this.GetValue(CommandProperty); }
                set { this.SetValue(CommandProperty, value); }
            }

            /// <summary>
            /// Typed as object so it can hold either an ICommand or an Action.
            /// </summary>
            public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(
                "Command", typeof(object), typeof(BindingTarget), new PropertyMetadata(null)
            );

            public Binding CommandBinding { get; set; }
            #endregion // CommandBinding

            #region CommandArgumentBinding
            public object CommandArgument
            {
                get { return this.GetValue(CommandArgumentProperty); }
                set { this.SetValue(CommandArgumentProperty, value); }
            }

            public static readonly DependencyProperty CommandArgumentProperty = DependencyProperty.Register(
                "CommandArgument", typeof(object), typeof(BindingTarget), new PropertyMetadata(null)
            );

            public Binding CommandArgumentBinding { get; set; }
            #endregion // CommandArgumentBinding

            /// <summary>
            /// Mirrors the element's DataContext so bindings set on this hidden element see the
            /// same data; the DataContextChanged handler is not removed anywhere here.
            /// </summary>
            public void Attach(FrameworkElement element)
            {
                this.DataContext = element.DataContext;
                element.DataContextChanged += OnElementDataContextChanged;
            }

            /// <summary>
            /// Each stored Binding is first passed through BindingUtils.UpdateBindingSource with
            /// the trigger's Target, and the returned binding is set on this element.
            /// </summary>
            public void Bind()
            {
                if (this.IsTriggerEnabledBinding != null)
                {
                    this.SetBinding(
                        IsTriggerEnabledProperty, BindingUtils.UpdateBindingSource(_trigger.Target, this.IsTriggerEnabledBinding)
                    );
                }
                if (this.CommandBinding != null)
                {
                    this.SetBinding(
                        CommandProperty, BindingUtils.UpdateBindingSource(_trigger.Target, this.CommandBinding)
                    );
                }
                if (this.CommandArgumentBinding != null)
                {
                    this.SetBinding(
                        CommandArgumentProperty, BindingUtils.UpdateBindingSource(_trigger.Target, this.CommandArgumentBinding)
                    );
                }
            }

            /// <summary>
            /// Only properties that have a Binding are cleared, so literal values set through the
            /// trigger's setters survive unload and reload.
            /// </summary>
            public void Unbind()
            {
                if (this.IsTriggerEnabledBinding != null) this.ClearValue(IsTriggerEnabledProperty);
                if (this.CommandBinding != null) this.ClearValue(CommandProperty);
                if (this.CommandArgumentBinding != null) this.ClearValue(CommandArgumentProperty);
            }

            private void OnElementDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                // Keeps the copied DataContext current so active bindings re-evaluate against the
                // element's new data.
                this.DataContext = e.NewValue;
            }
        }
        #endregion // BindingTarget
    }
}

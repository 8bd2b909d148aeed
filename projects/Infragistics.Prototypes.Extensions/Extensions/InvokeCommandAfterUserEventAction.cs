using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Reflection;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// A behavior that invokes a command after a user event is raised on the associated object.
    /// This is currently a companion for the <see cref="InvokeCommandAction"/> but has a limited
    /// amount of eventing that it can respond to and is meant for testing purposes only and should
    /// find an alternate home in the core library.
    /// </summary>
    public class InvokeCommandAfterUserEventAction : TriggerAction<DependencyObject>
    {
        /// <summary>
        /// Identifies the <see cref="Command"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(InvokeCommandAfterUserEventAction), null);

        /// <summary>
        /// Identifies the <see cref="CommandParameter"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(InvokeCommandAfterUserEventAction), null);

        /// <summary>
        /// Identifies the <see cref="AfterMouseMove"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AfterMouseMoveProperty =
            DependencyProperty.Register("AfterMouseMove", typeof(bool), typeof(InvokeCommandAfterUserEventAction), new PropertyMetadata(true));

        /// <summary>
        /// The element whose input events are hooked. It is null whenever nothing is subscribed.
        /// </summary>
        private UIElement _registeredElement;
        /// <summary>
        /// The command is captured when Invoke runs, so later changes to Command or CommandName do
        /// not affect a pending subscription.
        /// </summary>
        private ICommand _resolvedCommand;

        /// <summary>
        /// Gets or sets the name of the command to invoke, where the command is a peropery
        /// exposed on the <see cref="AssociatedObject"/>.  This dependency property will 
        /// be ignored if the Command property is set.
        /// </summary>
        public string CommandName { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="ICommand"/> to invoke against when the specified user
        /// event has fired on the associated element.  If left unspecified this behavior
        /// will search for a command named <see cref="CommandName"/> on the 
        /// <see cref="TriggerAction{T}.AssociatedObject"/>.
        /// </summary>
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the parameter that should be passed to the associated <see cref="Command"/>.
        /// </summary>
        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        /// <summary>
        /// Gets or sets if the command should wait to be executed until the first
        /// mouse move has occurred or if the command should be allowed to execute
        /// immediately after the first user event have occurred.
        /// </summary>
        public bool AfterMouseMove
        {
            get { return (bool)GetValue(AfterMouseMoveProperty); }
            set { SetValue(AfterMouseMoveProperty, value); }
        }

        /// <summary>
        /// Invokes the action. The action first looks for a command specified in the <see cref="Command"/> property,
        /// otherwise it attempts to invoke a method named the value in the <see cref="CommandName"/> property. 
        /// </summary>
        /// <param name="parameter">Unused.</param>
        protected override void Invoke(object parameter)
        {
            var element = AssociatedObject as FrameworkElement;

            if (element != null)
            {
                // If no command resolves, nothing is subscribed and the action does nothing.
                _resolvedCommand = ResolveCommand();

                if (_resolvedCommand != null)
                {
                    // Input is watched on the element returned by GetRoot, not only on the
                    // associated element.
                    UIElement root = element.GetRoot<UIElement>();

                    if (root != null)
                    {
                        Subscribe(root);
                    }
                }
            }
        }

        private void OnMouseMovePerformed(object sender, EventArgs e)
        {
            // Mouse moves count only when AfterMouseMove is true. Otherwise only buttons, keys and
            // the wheel trigger the command.
            if (AfterMouseMove)
            {
                OnOperationPerformed(sender, e);
            }
        }

        private void OnOperationPerformed(object sender, EventArgs e)
        {
            // The command runs at most once per Invoke. The subscription is dropped after the
            // first event even when CanExecute refuses.
            if (_resolvedCommand.CanExecute(CommandParameter))
            { 
                _resolvedCommand.Execute(CommandParameter);
            }
            Unsubscribe();
        }

        private void Subscribe(UIElement element)
        {
            // Clearing first keeps repeated Invokes from hooking the same events twice. Afterwards
            // the field is always null, so the block below always runs.
            Unsubscribe();

            if (_registeredElement == null)
            { 
                _registeredElement = element;
                _registeredElement.MouseMove += OnMouseMovePerformed;
                // Passing true means events already marked handled by child controls still reach
                // this handler.
                _registeredElement.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.KeyUpEvent, new KeyEventHandler(OnOperationPerformed), true);
                _registeredElement.AddHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnOperationPerformed), true);
            }
        }

        private void Unsubscribe()
        {
            if (_registeredElement != null)
            {
                _registeredElement.MouseMove -= OnMouseMovePerformed;
                // New delegate instances still remove the earlier ones because delegates compare
                // by target and method.
                _registeredElement.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.MouseLeftButtonUpEvent, new MouseButtonEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.MouseRightButtonDownEvent, new MouseButtonEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.MouseRightButtonUpEvent, new MouseButtonEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.KeyDownEvent, new KeyEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.KeyUpEvent, new KeyEventHandler(OnOperationPerformed));
                _registeredElement.RemoveHandler(UIElement.MouseWheelEvent, new MouseWheelEventHandler(OnOperationPerformed));
                _registeredElement = null;
            }
        }

        /// <summary>
        /// Resolve the Command based on either the Command-property (resolved with higher priority) or the CommandName-property (resolved with lesser
        /// priority, serves as a fallback)
        /// </summary>
        private ICommand ResolveCommand()
        {
            ICommand resolvedCommand = Command;
            // Command takes priority, and CommandName is only a fallback.
            if (Command != null)
            {
                resolvedCommand = Command;
            }
            if(null == resolvedCommand && null != AssociatedObject) 
            {
                const BindingFlags bindingFlags = BindingFlags.Public | BindingFlags.Instance;
                // Only public instance properties of ICommand type are matched, by exact
                // case-sensitive name. If several match, the last one found wins. A null
                // CommandName or a null property value leaves the result null.
                foreach (PropertyInfo pi in AssociatedObject.GetType().GetProperties(bindingFlags)) 
                {
                    if (typeof(ICommand).IsAssignableFrom(pi.PropertyType) && string.Equals(pi.Name, CommandName, StringComparison.Ordinal)) 
                    {
                        resolvedCommand = (ICommand)pi.GetValue(AssociatedObject, null);
                    }
                }
            }

            return resolvedCommand;
        }

    }
}

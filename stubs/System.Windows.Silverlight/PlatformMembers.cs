// Stands in for Silverlight members of WPF types: Dispatcher.BeginInvoke(Action), FrameworkElement.BindingValidationError.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>Subscription point for FrameworkElement.BindingValidationError (C# has no extension events).</summary>
    public sealed class BindingValidationErrorHook
    {
        private readonly FrameworkElement _element;

        internal BindingValidationErrorHook(FrameworkElement element)
        {
            _element = element;
        }

        public static BindingValidationErrorHook operator +(BindingValidationErrorHook hook, EventHandler<ValidationErrorEventArgs> handler)
        {
            Validation.AddErrorHandler(hook._element, handler);
            return hook;
        }

        public static BindingValidationErrorHook operator -(BindingValidationErrorHook hook, EventHandler<ValidationErrorEventArgs> handler)
        {
            Validation.RemoveErrorHandler(hook._element, handler);
            return hook;
        }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class DispatcherMembers
{
    extension(Dispatcher dispatcher)
    {
        public DispatcherOperation BeginInvoke(Action action)
        {
            return dispatcher.BeginInvoke((Delegate)action);
        }
    }
}

public static class FrameworkElementMembers
{
    extension(FrameworkElement element)
    {
        /// <summary>Silverlight's BindingValidationError event, on WPF's Validation.Error attached event: `+=` subscribes.</summary>
        public BindingValidationErrorHook BindingValidationError
        {
            get { return new BindingValidationErrorHook(element); }
            set { }
        }
    }
}

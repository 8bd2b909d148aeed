/*
 * Base for helpers that tie an ICommand to a DependencyObject. The element is held through a
 * WeakReference, so the helper does not keep it alive. The command parameter is read on demand
 * from a given dependency property of that element. Attach and Detach forward to the subclass's
 * OnAttach and OnDetach only while the element is still alive and of type T.
 */
namespace Infragistics.Prototypes.Extensions.Commands
{
    using System.Windows;
    using System.Windows.Input;

    public abstract class CommandBaseBehavior<T> : IBehavior where T : DependencyObject
    {
        private readonly System.WeakReference _asocciatedObject;
        private readonly ICommand _command;
        private readonly DependencyProperty _commandParameter;

        protected CommandBaseBehavior(DependencyObject dependencyObject, ICommand command, DependencyProperty commandParameter)
        {
            _asocciatedObject = new System.WeakReference(dependencyObject);
            _command = command;
            _commandParameter = commandParameter;
        }

        /// <summary>
        /// Null once the element has been collected or when it is not a T.
        /// </summary>
        public T AssociatedObject { get { return _asocciatedObject.Target as T; } }

        public ICommand AttachedCommand
        {
            get { return _command; }
        }

        /// <summary>
        /// Read fresh on each access, so it reflects the element's current property value; null
        /// when no parameter property was given or the element is gone.
        /// </summary>
        public object AttachedCommandParameter
        {
            get
            {
                if (_asocciatedObject != null && _asocciatedObject.Target != null && _commandParameter != null)
                {
                    return ((DependencyObject)_asocciatedObject.Target).GetValue(_commandParameter);
                }

                return null;
            }
        }

        public abstract void OnAttach();
        public abstract void OnDetach();

        /// <summary>
        /// Does nothing if the element has been collected or is not a T, so subclasses can rely on
        /// AssociatedObject being non-null inside OnAttach and OnDetach.
        /// </summary>
        public void Attach()
        {
            if (AssociatedObject != null)
            {
                OnAttach();
            }
        }

        public void Detach()
        {
            if (AssociatedObject != null)
            {
                OnDetach();
            }
        }

        public abstract void OnCanExecuteCommandChanged();
    }
}

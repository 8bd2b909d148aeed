/*
 * Keeps a command for a dependency object through a weak reference, so holding the command does
 * not keep the object alive. The command parameter is read from a given dependency property on
 * that object. Attach and Detach call the subclass hooks only while the object still exists; once
 * it has been collected, both do nothing.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Extensions.Commands
{
    public abstract class CommandBaseBehavior<T> : IBehavior where T : DependencyObject
    {
        private readonly WeakReference _asocciatedObject;
        private readonly System.Windows.Input.ICommand _command;
        private readonly DependencyProperty _commandParameter;

        protected CommandBaseBehavior(DependencyObject dependencyObject, System.Windows.Input.ICommand command, DependencyProperty commandParameter)
        {
            // The object is held only weakly, so AssociatedObject returns null once it has been
            // collected or when it is not a T.
            _asocciatedObject = new WeakReference(dependencyObject);
            _command = command;
            _commandParameter = commandParameter;
        }

        public T AssociatedObject
        {
            get { return _asocciatedObject.Target as T; }
        }

        public System.Windows.Input.ICommand AttachedCommand
        {
            get { return _command; }
        }

        public object AttachedCommandParameter
        {
            get
            {
                // Returns null when no parameter property was given or the object is gone. The
                // value is read again on each access, so later changes to that property are picked
                // up.
                if (_asocciatedObject != null && _asocciatedObject.Target != null && _commandParameter != null)
                {
                    return ((DependencyObject) _asocciatedObject.Target).GetValue(_commandParameter);
                }
                return null;
            }
        }
        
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

        public abstract void OnAttach();
        public abstract void OnDetach();

        public abstract void OnCanExecuteCommandChanged();
    }
}

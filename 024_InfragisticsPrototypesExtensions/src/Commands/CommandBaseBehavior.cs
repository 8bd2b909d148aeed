namespace Infragistics.Prototypes.Extensions.Commands
{
    using System;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// Base class for behaviors that respond to commands
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class CommandBaseBehavior<T> : IBehavior
        where T : DependencyObject
    {
        
        /// <summary>
        /// Held weakly so that the behavior does not keep the element alive. Once the element is
        /// collected, AssociatedObject returns null.
        /// </summary>
        private readonly WeakReference _asocciatedObject;
        private readonly ICommand _command;
        private readonly DependencyProperty _commandParameter;

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="command"></param>
        /// <param name="commandParameter"></param>
        protected CommandBaseBehavior(DependencyObject dependencyObject, ICommand command, DependencyProperty commandParameter)
        {
            // Ownership of the element stays with its owner. This class only observes it.
            _asocciatedObject = new WeakReference(dependencyObject);
            _command = command;
            _commandParameter = commandParameter;
        }

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Called when OnAttach of IBehavior
        /// </summary>
        public abstract void OnAttach();

        /// <summary>
        /// Called when OnDetach of IBehavior
        /// </summary>
        public abstract void OnDetach();

        /// <summary>
        /// Called when OnCanExecuteChanged of attached command invoke
        /// </summary>
        public abstract void OnCanExecuteCommandChanged();

        #endregion
        
        #region Properties

        /// <summary>
        /// Gets the associated element
        /// </summary>
        public T AssociatedObject { get { return _asocciatedObject.Target as T; } }

        /// <summary>
        /// Gets the attached ICommand instance
        /// </summary>
        public ICommand AttachedCommand { get { return _command; } }

        /// <summary>
        /// Gets the attached CommandParameter
        /// </summary>
        public object AttachedCommandParameter
        {
            get
            {
                // Returns null when the element has been collected or when no parameter property
                // was supplied.
                if (_asocciatedObject != null && null != _asocciatedObject.Target && null != _commandParameter)
                {
                    // The value is read on every access, so a bound parameter always reflects the
                    // element's current value.
                    return ((DependencyObject)_asocciatedObject.Target).GetValue(_commandParameter);
                }

                return null;
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Invokes attached command
        /// </summary>
        public void Attach()
        {
            // OnAttach runs only while the element is alive and is a T. Otherwise the call does
            // nothing.
            if (null != AssociatedObject)
            {
                OnAttach();
            }
        }
        /// <summary>
        /// Detaches attached command
        /// </summary>
        public void Detach()
        {
            // OnDetach is skipped once the element has been collected, so subclasses must not rely
            // on it for cleanup.
            if (null != AssociatedObject)
            {
                OnDetach();
            }
        }

        #endregion
    }

    
}

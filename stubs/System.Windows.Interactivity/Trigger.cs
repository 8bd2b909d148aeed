// Stands in for System.Windows.Interactivity's TriggerBase, TriggerAction(<T>), EventTriggerBase and EventTrigger.
using System.Reflection;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    [ContentProperty("Actions")]
    public abstract class TriggerBase : AttachedObject
    {
        private readonly TriggerActionCollection _actions = new TriggerActionCollection();

        protected TriggerBase(Type associatedType) : base(associatedType)
        {
        }

        public TriggerActionCollection Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Unlike System.Windows.Interactivity, no PreviewInvoke event is raised first, so nothing
        /// can cancel the actions.
        /// </summary>
        protected void InvokeActions(object parameter)
        {
            foreach (var action in _actions) action.CallInvoke(parameter);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            _actions.Attach(AssociatedObject);
        }

        protected override void OnDetaching()
        {
            _actions.Detach();
            base.OnDetaching();
        }
    }

    public abstract class TriggerBase<T> : TriggerBase where T : DependencyObject
    {
        protected TriggerBase() : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    public abstract class TriggerAction : AttachedObject
    {
        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register("IsEnabled", typeof(bool), typeof(TriggerAction), new PropertyMetadata(true));

        protected TriggerAction(Type associatedType) : base(associatedType)
        {
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        internal void CallInvoke(object parameter)
        {
            if (IsEnabled) Invoke(parameter);
        }

        protected abstract void Invoke(object parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>Invokes its actions when the named event of the associated object fires.</summary>
    public abstract class EventTriggerBase : TriggerBase<DependencyObject>
    {
        private Delegate _handler;
        private EventInfo _event;

        protected abstract string GetEventName();

        protected virtual void OnEvent(EventArgs eventArgs)
        {
            InvokeActions(eventArgs);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            var name = GetEventName();
            _event = name == null ? null : AssociatedObject.GetType().GetEvent(name);
            // An event name the associated object lacks leaves the trigger silently unhooked,
            // where System.Windows.Interactivity throws ArgumentException; only the associated
            // object is watched, as there is no SourceObject or SourceName.
            if (_event == null) return;
            _handler = Delegate.CreateDelegate(_event.EventHandlerType, this, typeof(EventTriggerBase).GetMethod("OnSourceEvent", BindingFlags.NonPublic | BindingFlags.Instance));
            _event.AddEventHandler(AssociatedObject, _handler);
        }

        protected override void OnDetaching()
        {
            if (_event != null) _event.RemoveEventHandler(AssociatedObject, _handler);
            _event = null;
            _handler = null;
            base.OnDetaching();
        }

        private void OnSourceEvent(object sender, EventArgs eventArgs)
        {
            OnEvent(eventArgs);
        }
    }

    public class EventTrigger : EventTriggerBase
    {
        /// <summary>
        /// No change callback is registered, so setting EventName after attaching keeps the old
        /// event hooked, whereas System.Windows.Interactivity re-hooks to the new one.
        /// </summary>
        public static readonly DependencyProperty EventNameProperty =
            DependencyProperty.Register("EventName", typeof(string), typeof(EventTrigger), new PropertyMetadata("Loaded"));

        public EventTrigger()
        {
        }

        public EventTrigger(string eventName)
        {
            EventName = eventName;
        }

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        protected override string GetEventName()
        {
            return EventName;
        }
    }
}

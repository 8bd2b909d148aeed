// Stands in for System.Windows.Interactivity's IAttachedObject, Behavior, Behavior<T>, the attachable collections and Interaction.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media.Animation;

namespace System.Windows.Interactivity
{
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }

        void Attach(DependencyObject dependencyObject);

        void Detach();
    }

    /// <summary>Base of behaviors, triggers and actions: attaches to one object at a time.</summary>
    public abstract class AttachedObject : Animatable, IAttachedObject
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        protected AttachedObject(Type associatedType)
        {
            _associatedType = associatedType;
        }

        public DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        protected Type AssociatedObjectTypeConstraint
        {
            get { return _associatedType; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject) return;
            if (_associatedObject != null) throw new InvalidOperationException("Already attached to another object.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException(GetType().Name + " cannot attach to " + dependencyObject.GetType().Name + ".");
            _associatedObject = dependencyObject;
            if (dependencyObject != null) OnAttached();
        }

        public void Detach()
        {
            if (_associatedObject == null) return;
            OnDetaching();
            _associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior : AttachedObject
    {
        protected Behavior(Type associatedType) : base(associatedType)
        {
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject
        {
            get { return (T)base.AssociatedObject; }
        }
    }

    /// <summary>A collection whose items are attached to the object the collection is attached to.</summary>
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject where T : DependencyObject, IAttachedObject
    {
        private readonly List<T> _attached = new List<T>();
        private DependencyObject _associatedObject;

        protected AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject
        {
            get { return _associatedObject; }
        }

        public void Attach(DependencyObject dependencyObject)
        {
            // Unlike the library's AttachableCollection, which throws an InvalidOperationException
            // when a collection already attached to one object is attached to a second, this stub
            // raises no error of its own here.
            if (dependencyObject == _associatedObject) return;
            _associatedObject = dependencyObject;
            foreach (var item in this) item.Attach(dependencyObject);
        }

        public void Detach()
        {
            foreach (var item in this) item.Detach();
            _associatedObject = null;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The library throws when the same behavior or trigger instance is added to a
            // collection twice. This stub compares its lists as sets instead, so a duplicate is
            // taken silently and attached once. The item is detached only when no copy of it is
            // left.
            foreach (var item in _attached.Except(this).ToList())
            {
                item.Detach();
                _attached.Remove(item);
            }
            foreach (var item in this.Except(_attached).ToList())
            {
                _attached.Add(item);
                if (_associatedObject != null) item.Attach(_associatedObject);
            }
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    public sealed class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }

    /// <summary>The behaviors and triggers of an element, attached to it as they are added.</summary>
    public static class Interaction
    {
        private static readonly DependencyProperty BehaviorsProperty =
            DependencyProperty.RegisterAttached("ShadowBehaviors", typeof(BehaviorCollection), typeof(Interaction), new PropertyMetadata(null));

        private static readonly DependencyProperty TriggersProperty =
            DependencyProperty.RegisterAttached("ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        public static BehaviorCollection GetBehaviors(DependencyObject obj)
        {
            var behaviors = (BehaviorCollection)obj.GetValue(BehaviorsProperty);
            if (behaviors == null)
            {
                behaviors = new BehaviorCollection();
                obj.SetValue(BehaviorsProperty, behaviors);
                behaviors.Attach(obj);
            }
            return behaviors;
        }

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection();
                obj.SetValue(TriggersProperty, triggers);
                triggers.Attach(obj);
            }
            return triggers;
        }
    }
}

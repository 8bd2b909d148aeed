/*
 * Binds a data action to an event of the target. The definition keeps the action and three
 * delegates. It subscribes or unsubscribes an invoker on the target, turns the event's arguments
 * into an argument array, and invokes the action on the source DataObject. CreateBinding yields a
 * SourceActionBinding, and UpdateTarget passes the action to it through BindAction and returns the
 * dependencies BindAction gives back. The relation's target is cast to TTarget and its source to
 * DataObject, so other types throw InvalidCastException.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class SourceActionBindingDefinition<TTarget, TEventArgs> : SourceActionBindingDefinition
    {
        #region Fields
        private readonly DataAction _action;
        private readonly Action<TTarget, IActionInvoker> _subscribeTarget;
        private readonly Action<TTarget, IActionInvoker> _unsubscribeTarget;
        /// <summary>
        /// May be null. GetArgumentsFromEventArgs then passes the raw event arguments through as
        /// the only argument.
        /// </summary>
        private readonly Func<TEventArgs, object[]> _getArgumentsFromEventArgs;

        #endregion //Fields

        #region Constructor

        public SourceActionBindingDefinition(DataAction action, 
                                             Action<TTarget, IActionInvoker> subscribeTarget,
                                             Action<TTarget, IActionInvoker> unsubscribeTarget,
                                             Func<TEventArgs, object[]> getArgumentsFromEventArgs)
        {
            // An action with no AssociatedEvent is refused here with ArgumentException, so every
            // instance holds an action that has one.
            if (action.AssociatedEvent == null)
            {
                throw new ArgumentException(SR.ActionBindingCannotBeUsedWithActionsWithoutAssociatedEvent(action.Name));
            }

            _action = action;
            _subscribeTarget = subscribeTarget;
            _unsubscribeTarget = unsubscribeTarget;
            _getArgumentsFromEventArgs = getArgumentsFromEventArgs;
        }

        #endregion //Constructor

        #region SourceActionBindingDefinition Overrides

        #region Mode

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.SourceEvent; }
        }

        #endregion //Mode

        #region SubscribeTarget

        public override void SubscribeTarget(DataBinding binding, IActionInvoker invoker)
        {
            var relation = binding.Relation;
            // The target is cast on each call, so the subscribe delegate always receives a typed
            // target.
            var target = (TTarget)relation.Target;
            _subscribeTarget(target, invoker);
        }

        #endregion //SubscribeTarget

        #region UnsubscribeTarget

        public override void UnsubscribeTarget(DataBinding binding, IActionInvoker invoker)
        {
            var relation = binding.Relation;
            var target = (TTarget)relation.Target;
            _unsubscribeTarget(target, invoker);
        }

        #endregion //UnsubscribeTarget

        #region InvokeAction

        public override void InvokeAction(DataBinding binding, object[] args)
        {
            var relation = binding.Relation;
            // Actions run against the relation's source, which must be a DataObject.
            var source = (DataObject)relation.Source;
            _action.Invoke(source, args);
        }

        #endregion //InvokeAction

        #region GetArgumentsFromEventArgs

        public override object[] GetArgumentsFromEventArgs(object eventArgs)
        {
            if (_getArgumentsFromEventArgs == null)
            {
                // Without an extractor the event arguments become a one-element array; for
                // example, event args e yield { e }.
                return new object[] { eventArgs };
            }

            // The cast throws InvalidCastException when the event raised arguments of another
            // type.
            return _getArgumentsFromEventArgs((TEventArgs)eventArgs);
        }

        #endregion //GetArgumentsFromEventArgs

        #region CreateBinding

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new SourceActionBinding(relation, this);
        }

        #endregion //CreateBinding

        #region UpdateTarget

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            // The cast holds only for bindings made by CreateBinding above, which always builds a
            // SourceActionBinding.
            return ((SourceActionBinding)binding).BindAction(_action);
        }

        #endregion //UpdateTarget

        #endregion //SourceActionBindingDefinition Overrides

    }
}

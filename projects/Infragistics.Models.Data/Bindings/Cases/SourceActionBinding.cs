/*
 * Connects a source action to a target through its definition. BindAction either subscribes the
 * target at once or waits for the source event through an evaluation observer. The two
 * IActionInvoker entry points run the action between begin and end notifications on the relation's
 * context. The empty _SubscribedToken array marks the subscribed case, so UnregisterDependencies
 * knows whether to unsubscribe the target or let the base class remove the observer dependencies.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class SourceActionBinding : DataBinding, IActionInvoker
    {
        public SourceActionBinding(DataBindingRelation relation, DataBindingDefinition definition)
            : base(relation, definition)
        {
        }

        /// <summary>
        /// The finally block sends the end notification even if the action throws, so every begin
        /// notification on the context is matched by an end.
        /// </summary>
        void IActionInvoker.Invoke(params object[] args)
        {
            var definition = (SourceActionBindingDefinition)Definition;
            Relation.Context.NotifyBeginInvokeAction();

            try
            {
                definition.InvokeAction(this, args);
            }
            finally
            {
                Relation.Context.NotifyEndInvokeAction();
            }
        }

        /// <summary>
        /// Works like Invoke, except that the definition first turns the raw event arguments into
        /// the argument array the action expects.
        /// </summary>
        void IActionInvoker.Raise(object sender, object args)
        {
            var definition = (SourceActionBindingDefinition)Definition;
            Relation.Context.NotifyBeginInvokeAction();

            try
            {
                definition.InvokeAction(this, definition.GetArgumentsFromEventArgs(args));
            }
            finally
            {
                Relation.Context.NotifyEndInvokeAction();
            }
        }

        public IEvaluationDependency[] BindAction(DataAction sourceAction)
        {
            var source = (DataObject)Relation.Source;
            DataEvent sourceEvent = sourceAction.AssociatedEvent;

            // A null associated event, or one that already has a handler on the source, means
            // there is nothing to wait for.
            if (sourceEvent == null || sourceEvent.HasHandler(source))
            {
                var definition = (SourceActionBindingDefinition)Definition;

                // the event has already been raised or will be raised, 
                // so we handle the event immediately
                definition.SubscribeTarget(this, this);

                // This shared instance is returned instead of a new empty array so
                // UnregisterDependencies can recognise it by reference.
                return _SubscribedToken;
            }
            
            // some module may cancel the event and the event may not be raised - 
            // check again on the next changeset
            IEvaluationObserver observer = DataEvaluation.GetObserver(source);
            // sourceEvent cannot be null here, because the null case returned above.
            observer.RegisterDependency(source, null, sourceEvent.Name, this);

            return new IEvaluationDependency[] { observer };
        }

        internal override void UnregisterDependencies()
        {
            // The comparison is by reference, so only the exact _SubscribedToken instance selects
            // the unsubscribe path. Any other array, even an empty one, goes to the base class.
            if (Dependencies == _SubscribedToken)
            {
                var definition = (SourceActionBindingDefinition)Definition;
                definition.UnsubscribeTarget(this, this);
            }
            else
            {
                base.UnregisterDependencies();
            }
        }

        /// <summary>
        /// Only the identity of this array matters; its zero length carries no meaning.
        /// </summary>
        private static readonly IEvaluationDependency[] _SubscribedToken = new IEvaluationDependency[0];
    }
}

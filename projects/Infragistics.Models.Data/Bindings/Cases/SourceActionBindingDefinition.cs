/*
 * Declares the operations a source action binding relies on: running the action with arguments,
 * subscribing and unsubscribing an invoker on the target, and turning event arguments into an
 * argument array.
 */
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal abstract class SourceActionBindingDefinition : DataBindingDefinition
    {
        protected SourceActionBindingDefinition()
        {
        }

        public abstract void InvokeAction(DataBinding binding, object[] args);

        public abstract void SubscribeTarget(DataBinding binding, IActionInvoker invoker);

        public abstract void UnsubscribeTarget(DataBinding binding, IActionInvoker invoker);

        public abstract object[] GetArgumentsFromEventArgs(object eventArgs);
    }
}

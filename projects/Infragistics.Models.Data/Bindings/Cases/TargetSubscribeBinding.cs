using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    /// <summary>
    /// Since this is one-time target subscription binding, this class lets its definition
    /// unregister the possibly registered subscriptions when dependencies are unregistered.
    /// </summary>
    internal class TargetSubscribeBinding : DataBinding
    {
        internal TargetSubscribeBinding(DataBindingRelation relation, DataBindingDefinition definition) 
            : base(relation, definition)
        {
        }

        internal override void UnregisterDependencies()
        {
            // Valid only when this binding was created by a TargetSubscribeBindingDefinition. Any
            // other definition throws an InvalidCastException.
            var definition = (TargetSubscribeBindingDefinition)Definition;
            definition.UnregisterDependencies(this);
        }
    }
}

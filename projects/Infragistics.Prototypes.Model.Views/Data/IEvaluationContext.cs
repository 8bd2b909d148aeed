using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Data
{
    /// <summary>
    /// Contract for contexts used to expose common functionality available for content property expression evaluation.
    /// </summary>
    public interface IEvaluationContext
    {
        /// <summary>
        /// False once MarkInvalid has been called.
        /// </summary>
        bool IsValid { get; }

        /// <summary>
        /// Returns the target element.
        /// </summary>
        ViewElement TargetElement { get; }

        /// <summary>
        /// Returns the bind scope for <see cref="TargetElement"/> used to resolve object references.
        /// </summary>
        IBindScope BindScope { get; }

        /// <summary>
        /// Returns a context suited to enumerable evaluation.
        /// </summary>
        IEvaluationContext AsEnumerableSafe();

        /// <summary>
        /// Records that the result depends on this property, so a change to it can trigger
        /// re-evaluation.
        /// </summary>
        void RegisterDependency(DataObject obj, DataProperty property);

        void RegisterDependency(DataObject obj, string propertyName);

        void RegisterDependency(Models.Data.Bindings.Evaluation.IEvaluationCustomObserver observer);

        /// <summary>
        /// Records a property that the evaluation result is bound to.
        /// </summary>
        void RegisterBoundProperty(DataObject obj, DataProperty property);

        void RegisterBoundProperty(DataObject obj, string propertyName);

        /// <summary>
        /// Marks the context invalid; IsValid then returns false.
        /// </summary>
        void MarkInvalid();
    }
}

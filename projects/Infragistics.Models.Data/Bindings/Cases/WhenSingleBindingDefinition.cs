using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    /// <summary>
    /// Applies one binding definition only to sources whose DataType satisfies the condition.
    /// The condition is checked once, when the binding is created.
    /// </summary>
    internal class WhenSingleBindingDefinition : DataBindingDefinition
    {
        #region Fields
        private readonly Func<DataType, bool> _condition;
        private readonly DataBindingDefinition _bindingDefinition;
        #endregion //Fields

        #region Constructor

        public WhenSingleBindingDefinition(Func<DataType, bool> condition, DataBindingDefinition bindingDefinition)
        {
            _condition = condition;
            _bindingDefinition = bindingDefinition;
        }

        #endregion //Constructor

        #region Base class overrides

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.When; }
        }

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new WhenSingleBinding(relation, this);
        }

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            // The inner binding tracks its own dependencies, so this binding returns none.
            var inner = ((WhenSingleBinding)binding).Binding;

            if (inner != null)
            {
                inner.UpdateTarget();
            }

            return null;
        }

        #endregion //Base class overrides

        #region Internal methods

        /// <summary>
        /// The source must be a DataObject or the cast throws. A null return means the condition failed.
        /// </summary>
        public DataBinding CreateConditionalBinding(DataBindingRelation relation)
        {
            var dataType = ((DataObject)relation.Source).GetDataType();

            return _condition(dataType) ? _bindingDefinition.CreateBinding(relation) : null;
        }

        #endregion //Internal methods
    }
}

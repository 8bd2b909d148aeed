/*
 * Conditional group of bindings. CreateConditionalBindings tests the source's DataType with the
 * condition and, if it passes, creates one child binding per definition on the same relation.
 * UpdateTarget then updates each child in order and returns null, because the group reports no
 * dependencies of its own.
 */
using System;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class WhenBindingDefinition : DataBindingDefinition
    {
        #region Fields
        private readonly Func<DataType, bool> _condition;
        private readonly DataBindingDefinition[] _bindingDefinitions;
        #endregion //Fields

        #region Constructor

        public WhenBindingDefinition(Func<DataType, bool> condition, DataBindingDefinition[] bindingDefinitions)
        {
            _condition = condition;
            _bindingDefinitions = bindingDefinitions;
        }

        #endregion //Constructor

        #region Base class overrides
        #region Mode

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.When; }
        }

        #endregion //Mode
        #endregion //Base class overrides

        #region Internal methods

        /// <summary>
        /// The source must be a DataObject; otherwise the cast below throws InvalidCastException.
        /// </summary>
        public DataBinding[] CreateConditionalBindings(DataBindingRelation relation)
        {
            var source = relation.Source;

            // Get DataObject from source. The source can be DataObject or an instance of user-defined class which extends DataObject
            var dataType = ((DataObject)source).GetDataType();

            // Check if we can use this binding for the source object
            if (!_condition(dataType))
            {
                // A rejected source yields null rather than an empty array; WhenBinding and
                // UpdateTarget both treat null as having no children.
                return null;
            }

            var count = _bindingDefinitions.Length;
            var bindings = new DataBinding[count];

            for (var i = 0; i < count; i++)
            {
                // Children are created in definition order and share this relation's source and
                // target; none is updated here.
                bindings[i] = _bindingDefinitions[i].CreateBinding(relation);
            }

            return bindings;
        }
        #endregion //Internal methods

        #region Base class overrides

        #region CreateBinding

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new WhenBinding(relation, this);
        }

        #endregion //CreateBinding

        #region UpdateTarget

        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            var whenBinding = (WhenBinding)binding;
            var bindings = whenBinding.Bindings;

            if (bindings != null)
            {
                var count = bindings.Length;

                for (var i = 0; i < count; i++)
                {
                    var childBinding = bindings[i];

                    // Null entries are skipped, since CreateBinding may return null, as
                    // DataBindingContext.Bind also allows.
                    if (childBinding != null)
                    {
                        childBinding.UpdateTarget();
                    }
                }
            }

            return null;
        }

        #endregion //UpdateTarget

        #endregion //Base class overrides

    }
}

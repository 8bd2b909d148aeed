using System.Linq;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// An instance of data binding which can be applied to an object specified by a property path.
    /// </summary>
    /// <remarks>
    /// <para class="body">A DataBinding object is created by the binding of a definition with a
    /// relationship to a specific owner/object.  The resulting binding object will perform
    /// synchronization between the object and the other related object accordingly.</para>
    /// </remarks>
    public class DataBinding
        : IEvaluationSource
        , IDataUnbindable
    {
        #region Member Variables

        private readonly DataBindingRelation        _relation;
        private readonly DataBindingDefinition      _definition;

        private IEvaluationDependency[]             _dependencies;

        #endregion Member Variables

        #region Constructor

        internal DataBinding(DataBindingRelation relation, DataBindingDefinition definition)
        {
            _relation   = relation;
            _definition = definition;
        }

        #endregion Constructor

        #region Properties

        #region Relation

        internal DataBindingRelation Relation { get { return _relation; } }

        #endregion Relation

        #region Definition

        internal DataBindingDefinition Definition { get { return _definition; } }

        #endregion Definition

        #region Context

        internal DataBindingContext Context { get { return _relation.Context; } }

        #endregion Context
    
        #region Dependencies

        internal IEvaluationDependency[] Dependencies { get { return _dependencies; } }

        #endregion Dependencies

        #endregion Properties

        #region Methods

        #region HasBindingValue

        /// <summary>
        /// Returns a boolean indicating whether the object has a property value
        /// provided by a binding.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="property"></param>
        /// <returns></returns>
        public static bool HasBindingValue(DataObject obj, DataProperty property)
        {
            return obj.HasBindingValue(property);
        }

        #endregion HasBindingValue

        #region ToString

        /// <summary>
        /// Returns a string representation of this binding.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return _definition.GetType().Name + ": " + _relation.ToString();
        }

        #endregion ToString

        #region Unbind

        /// <summary>
        /// Unbinds this binding from the object to which it is applied
        /// </summary>
        public virtual void Unbind()
        {
            RemoveDependencies();
        }

        /// <summary>
        /// When any recorded dependency changes, the target is refreshed.
        /// </summary>
        void IEvaluationSource.Update()
        {
            UpdateTarget();
        }

        #endregion Unbind

        #region SetItemBindings

        internal static void SetItemBindings(int index, DataBinding[] bindings, int count, 
            ref DataBinding[][] itemBindings)
        {
            // Ensure the expand the capacity if necessary.
            if (itemBindings == null)
            {
                // The first allocation holds at least 4 entries. For example, count 2 gives 4 and
                // count 10 gives 10.
                itemBindings = new DataBinding[System.Math.Max(4, count)][];
            }
            else if (index >= itemBindings.Length)
            {
                // The array grows to twice its length or to count, whichever is larger. For
                // example, length 4 and count 3 gives 8, and length 4 and count 9 gives 9.
                DataBinding[][] newItemBindings = new DataBinding[System.Math.Max(itemBindings.Length * 2, count)][];
                // Existing entries keep their indexes in the larger array.
                itemBindings.CopyTo(newItemBindings, 0);

                itemBindings    = newItemBindings;
            }
            // This replaces any array already stored at this index.
            itemBindings[index] = bindings;
        }

        #endregion SetItemBindings

        #region UpdateSource

        internal void UpdateSource()
        {
            // Old registrations are removed first, so the binding is never registered twice for
            // the same dependency.
            RemoveDependencies();
            _dependencies = _definition.UpdateSource(this);
        }

        #endregion UpdateSource

        #region UpdateTarget

        internal void UpdateTarget()
        {
            RemoveDependencies();
            // Old registrations are already removed. The definition returns the dependencies it
            // just recorded, and these are released on the next update or on Unbind.
            _dependencies = _definition.UpdateTarget(this);
        }

        #endregion UpdateTarget

        #region GetUpdateSource

        internal virtual IEvaluationSource GetUpdateSource()
        {
            // The base binding does not support updating the source through this method.
            throw new System.NotSupportedException();
        }

        #endregion GetUpdateSource

        #region GetUpdateTarget

        internal virtual IEvaluationSource GetUpdateTarget()
        {
            return this;
        }

        #endregion GetUpdateTarget

        #region UnregisterDependencies

        /// <summary>
        /// This only unregisters. The array stays in place until RemoveDependencies releases it.
        /// </summary>
        internal virtual void UnregisterDependencies()
        {
            if (null != _dependencies)
            {
                for (int i = 0; i < _dependencies.Length; ++i)
                {
                    _dependencies[i].UnregisterDependencies(this, null);
                }
            }
        }

        #endregion UnregisterDependencies

        #endregion Methods

        #region Private methods

        #region RemoveDependencies

        private void RemoveDependencies()
        {
            // Unregistering must come before the release, because it reads the array that is about
            // to go back to the pool.
            UnregisterDependencies();

            if (null != _dependencies)
            {
                // The array goes back to the pool and the field is cleared, so a second call does
                // nothing.
                DataEvaluation.ReleaseDependencyArray(_dependencies);
                _dependencies = null;
            }
        }

        #endregion RemoveDependencies

        #endregion Private methods
    }
}

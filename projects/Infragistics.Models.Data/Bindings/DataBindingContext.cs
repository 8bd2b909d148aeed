using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings
{
    /// <summary>
    /// Represents the context for data binding operations.
    /// </summary>
    public class DataBindingContext
    {
        #region Fields

        private readonly DataObject _settings;

        private DataBindingRelation _lastRelation;

        #endregion //Fields

        #region Constructor

        /// <summary>
        /// Creates new instance of <see cref="DataBindingContext"/> class.
        /// </summary>
        /// <param name="settings">Specifies user specific settings which can be used in binding definitions.</param>
        public DataBindingContext(DataObject settings)
        {
            _settings = settings;
        }

        #endregion //Constructor

        #region Properties

        #region Public Properties
        /// <summary>
        /// Returns the user specific binding settings.
        /// </summary>
        public DataObject Settings
        {
            get { return _settings; }
        }
        #endregion //Public Properties

        #endregion //Properties

        #region Methods

        #region Public Methods
        /// <summary>
        /// Returns new data binding relation for specified source and target.
        /// </summary>
        /// <param name="source">Specifies the source of the data binding relation.</param>
        /// <param name="target">Specifies the target of the data binding relation.</param>
        /// <returns>Instance of <see cref="DataBindingRelation"/> class.</returns>
        public DataBindingRelation GetRelation(object source, object target)
        {
            // A one-item cache keyed by reference equality. Repeated binds of the same pair share
            // one relation, and any other pair replaces the cache.
            if (_lastRelation != null && 
                _lastRelation.Source == source && 
                _lastRelation.Target == target)
            {
                return _lastRelation;
            }

            _lastRelation = new DataBindingRelation(this, source, target);

            return _lastRelation;
        }

        /// <summary>
        /// Binds specified source and target objects according to the specified <see cref="DataBindingDefinition"/>.
        /// </summary>
        /// <param name="source">Specifies the source of the data binding relation.</param>
        /// <param name="target">Specifies the target of the data binding relation.</param>
        /// <param name="definition">Specifies the data binding definition.</param>
        /// <returns>Instance of <see cref="DataBinding"/> class representing the binding relation. This instance can be used to update the target and source objects or it can be used to cease future binding updates.</returns>
        public DataBinding Bind(object source, object target, DataBindingDefinition definition)
        {
            DataBindingRelation relation = GetRelation(source, target);
            return Bind(relation, definition);
        }

        /// <summary>
        /// Binds specified source and target objects according to the specified <see cref="DataBindingDefinition"/>.
        /// </summary>
        /// <param name="relation">Specifies the data binding relation. Instance can be obtained by calling <see cref="GetRelation"/> method.</param>
        /// <param name="definition">Specifies the data binding definition.</param>
        /// <returns>Instance of <see cref="DataBinding"/> class representing the binding relation. This instance can be used to update the target and source objects or it can be used to cease future binding updates.</returns>
        public DataBinding Bind(DataBindingRelation relation, DataBindingDefinition definition)
        {
            DataBinding binding = definition.CreateBinding(relation);

            if (binding != null)
            {
                // Only the first target update runs here. Later updates come from the tracked
                // dependencies.
                binding.UpdateTarget();
            }

            return binding;
        }

        #endregion //Public Methods

        #region Internal Methods

        internal void NotifyBindingGroupCreatedObject(object source, object newObject, DataEvaluation evaluation)
        {
            OnBindingGroupCreatedObject(source, newObject, evaluation);
        }

        internal void NotifyBindingGroupAppliedObject(object source, object newObject, DataEvaluation evaluation)
        {
            OnBindingGroupAppliedObject(source, newObject, evaluation);
        }

        internal void NotifyBindingGroupBoundObject(object source, object newObject, DataEvaluation evaluation)
        {
            OnBindingGroupBoundObject(source, newObject, evaluation);
        }

        internal void NotifyBeginInvokeAction()
        {
            OnBeginInvokeAction();
        }

        internal void NotifyEndInvokeAction()
        {
            OnEndInvokeAction();
        }
        #endregion //Internal Methods

        #region Protected Methods

        /// <summary>
        /// Occurs when the new object instance has been created but not yet initialized.
        /// </summary>
        /// <param name="source">Specifies the source object.</param>
        /// <param name="newObject">Specifies the created object.</param>
        /// <param name="evaluation">Specifies the instance of <see cref="DataEvaluation"/> class.</param>
        protected virtual void OnBindingGroupCreatedObject(object source, object newObject, DataEvaluation evaluation)
        {
        }

        /// <summary>
        /// Occurs when the source object is converted to the instance of dynamic runtime type and all bindings have been applied to it.
        /// </summary>
        /// <param name="source">Specifies the source object.</param>
        /// <param name="newObject">Specifies the created object.</param>
        /// <param name="evaluation">Specifies the instance of <see cref="DataEvaluation"/> class.</param>
        protected virtual void OnBindingGroupAppliedObject(object source, object newObject, DataEvaluation evaluation)
        {
        }

        /// <summary>
        /// Perform actions when object has been bound.
        /// </summary>
        protected virtual void OnBindingGroupBoundObject(object source, object newObject, DataEvaluation evaluation)
        {
        }

        /// <summary>
        /// Occurs when the action is about to be invoked.
        /// </summary>
        protected virtual void OnBeginInvokeAction()
        {
        }

        /// <summary>
        /// Occurs when the action has been invoked.
        /// </summary>
        protected virtual void OnEndInvokeAction()
        {
        }

        #endregion //Protected Methods

        #endregion //Methods
    }
}

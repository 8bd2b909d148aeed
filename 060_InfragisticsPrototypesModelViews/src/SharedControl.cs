using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views {
    /// <summary>
    /// Represents instance of the <see cref="ITemplate"/>.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public abstract class SharedControl : Control, IPublicRaiseEvent, IBindScopeRoot {
        #region ApplyTemplate

        /// <summary>
        /// Creates instance of the template and returns its instance.
        /// </summary>
        /// <returns>Instance of the template.</returns>
        protected internal abstract ITemplate GetTemplate();

        protected abstract IBindScope CreateBindScope();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedControl"/> class.
        /// </summary>
        public SharedControl() {
            Initialize();
        }

        ViewElement IBindScopeRoot.Control { get { return this; } }

        ViewElement IBindScopeRoot.Content { get { return Instance; } }

        /// <summary>
        /// Gets the bind scope defining the relationship the of the datasource with the development platform.
        /// </summary>
        public IBindScope BindScope { get { return _bindScope ?? (_bindScope = CreateBindScope()); } }
        private IBindScope _bindScope;

        /// <summary>
        /// Indicates whether the control is currently applying its template.
        /// </summary>
        /// <value>
        /// <c>True</c> the control is currently applying its template. Otherwise, <c>false</c>.
        /// </value>
        public bool IsApplyingTemplate {
            get {
                return _templateInstance != null && (_templateInstance.IsApplyingTemplate || _isChangingState);
            }
        }

        /// <summary>
        /// Gets the applied known customizations for every scene.
        /// </summary>
        /// <value>
        /// The applied customizations.
        /// </value>
        public IEnumerable<IAppliedOperation> AppliedCustomizations { get { return _templateInstance == null ? 
            DataPool.Empty<IAppliedOperation>() : _templateInstance.AppliedCustomizations; } }

        /// <summary>
        /// Gets the invalid customizations.
        /// </summary>
        /// <value>
        /// The invalid customizations.
        /// </value>
        /// <exception cref="DataException">Template must be applied before invalid customizations can be detected.</exception>
        public IEnumerable<Operation> InvalidCustomizations {
            get {
                if (_templateInstance == null)
                    throw DataContract.RaiseInvalidOperationException("Template must be applied before invalid customizations can be detected.");
                if (_templateInstance.Value == null) {
                    IBindScopeRoot root = GetBindScopeRoot(false);
                    return root == null ? this.Customizations : root.BindScope.ToViewObject<SharedControl>(this).Customizations;
                }
                return _templateInstance.InvalidCustomizations;
            }
        }

        /// <summary>
        /// Gets or sets the instance of <see cref="ITemplateInstance"/>.
        /// </summary>
        /// <value>
        /// The template instance.
        /// </value>
        protected internal ITemplateInstance TemplateInstance {
            get { return _templateInstance; }
            set { _templateInstance = value; }
        }

        private IEditableTemplateInstance EditableTemplateInstance {
            get {
                IEditableTemplateInstance inst = _templateInstance as IEditableTemplateInstance;
                if (inst == null)
                    throw new InvalidOperationException();
                return inst;
            }
        }

        /// <summary>
        /// Gets the customizations applied to the template instance.
        /// </summary>
        public DataCollection<Operation> Customizations {
            get { return _customizations ?? (_customizations = new DataCollection<Operation>(this, CustomizationsProperty)); }
        }

        /// <summary>
        /// Gets the scene customizations applied to the template instance.
        /// </summary>
        public DataCollection<SceneCustomization> SceneCustomizations {
            get { return _sceneCustomizations ?? (_sceneCustomizations = new DataCollection<SceneCustomization>(this, SceneCustomizationsProperty)); }
        }

        /// <summary>
        /// Gets or sets the instance created from the template.
        /// </summary>
        public ViewElement Instance {
            get { return _instance; }
            set {
                if (!ReferenceEquals(_instance, value))
                    DataObjectImpl.SetDataObjectValue<ViewElement>(this, InstanceProperty, value, OnInstancePropertyChanged, ref _instance);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the control is nested inside its own template.
        /// </summary>
        public bool NestedInsideItself {
            get { return _nestedInsideItself; }
            set {
                if (_nestedInsideItself != value)
                    DataObjectImpl.SetValue<bool>(this, NestedInsideItselfProperty, value, null, ref _nestedInsideItself);
            }
        }

        /// <summary>
        /// Gets or sets the identifier of the current state.
        /// </summary>
        public string State {
            get { return _state; }
            set {
                if (_state != value) {
                    DataObjectImpl.ValidateStringValue(value, "State");
                    DataObjectImpl.SetValue<string>(this, StateProperty, value, OnStatePropertyChanged, ref _state);
                }
            }
        }

        #region Static Methods

        /// <summary>
        /// Determines whether the specified operation is customization.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>
        /// <c>true</c> if the specified operation is customization; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsCustomization(Operation operation) {
            DataContract.NotNull(operation, "operation");
            return operation.KeyFrame == null
                && operation.ParentProperty != null
                && operation.ParentProperty == CustomizationsProperty;
        }

        #endregion

        #region Methods

        #region Public Methods

        /// <summary>
        /// Searches for the child object in the scope of the module from the current element.
        /// </summary>
        /// <typeparam name="T">Expected type of the value. An exception is thrown if the referenced value has another type.</typeparam>
        /// <param name="name">The name.</param>
        /// <returns>
        /// Value of the attached property or <c>null</c> if the referenced element is not found  or control does not have its view.
        /// </returns>
        /// <exception cref="InvalidOperationException">Thrown when element does not have its model.</exception>
        /// <exception cref="NotSupportedException">Thrown when specified type cannot be cast from the value.</exception>
        public T GetChild<T>(string name) where T : ViewElement {
            if (_bindScope == null)
                throw new InvalidOperationException(SR.SharedControlDoesntHaveARepresentation);
            return DataBindingResolver.GetBindScope(this, true).Resolve(name, true, false) as T;
        }

        #endregion

        #region Internal Methods

        #region IPublicRaiseEvent Members

        void IPublicRaiseEvent.Raise<TArgs>(DataEvent evnt, TArgs args) {
            base.Raise(evnt, args);
        }

        #endregion

        #endregion

      /// <summary>
      /// Forces the control to reapply the template.
      /// </summary>
      public bool Reapply()
      {
        if (_templateInstance == null) return false;
        _templateInstance.Reapply();
        NotifyTemplateApplied();
        return true;
      }
        #region ApplyTemplate

        /// <summary>
        /// Applies this template.
        /// </summary>
        public void ApplyTemplate() {
            if (_templateInstance == null) {
                _templateInstance = PerformApplyTemplate();
                NotifyTemplateApplied();
            }
            else if (_reapplyOnApplyTemplate) Reapply();
            _reapplyOnApplyTemplate = false;
        }

        protected abstract ITemplateInstance PerformApplyTemplate();

        internal void ReapplyOnApplyTemplate() {
            _reapplyOnApplyTemplate = true;
        }
        #endregion

        internal void InsertAppliedCustomization(int index, IAppliedOperation result) {
            EditableTemplateInstance.InsertAppliedCustomization(index, result);
        }

        internal void RemoveAppliedCustomization(int index) {
            EditableTemplateInstance.RemoveAppliedCustomization(index);
        }

        internal int MoveAppliedCustomization(int fromIndex, int toIndex) {
            return EditableTemplateInstance.MoveAppliedCustomization(fromIndex, toIndex);
        }

        internal T CreateTemplateObjectFromInstance<T>(IKeyFrameInstance keyFrameInstance, T dataObject) where T : DataObject {

            return EditableTemplateInstance.CreateTemplateObjectFromInstance<T>(keyFrameInstance, dataObject);
        }
        #endregion

        #region Protected Methods

        public event EventHandler<EventArgs> TemplateApplied;

        protected virtual void OnTemplateApplied() { }

        protected virtual void SetState(string stateId) { }
        #endregion

        #region Private Methods      

        private void OnStatePropertyChanged(string oldState, string newState) {
            if (Instance != null) {
                _isChangingState = true;
                var mgr = DataTransactions.GetTransactionManager(this, false);
                if (mgr != null) mgr.IsEnabled = false;
                try {
                    this.SetState(newState);
                }
                finally
                {
                  if (mgr != null) mgr.IsEnabled = true;
                  _isChangingState = false;
                }
            }
        }

        private void NotifyTemplateApplied() {
            OnTemplateApplied();
            if (TemplateApplied != null) TemplateApplied(this, EventArgs.Empty);
        }

        private void OnInstancePropertyChanged(ViewElement arg1, ViewElement arg2) {
            _bindScope = null;
        }
        #endregion

        #region Data Type

        private void Initialize() {
            State = string.Empty;
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 5;
            collection.Add(CustomizationsProperty);
            collection.Add(SceneCustomizationsProperty);
            collection.Add(InstanceProperty);
            collection.Add(NestedInsideItselfProperty);
            collection.Add(StateProperty);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteCollection(CustomizationsProperty, Customizations);
            writer.WriteCollection(SceneCustomizationsProperty, SceneCustomizations);
            writer.WriteDataObject(InstanceProperty, _instance);
            writer.WriteBool(NestedInsideItselfProperty, _nestedInsideItself);
            writer.WriteString(StateProperty, _state);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            if (ReferenceEquals(prop, StateProperty)) return State;
            if (ReferenceEquals(prop, InstanceProperty)) return Instance;
            if (ReferenceEquals(prop, CustomizationsProperty)) return Customizations;
            if (ReferenceEquals(prop, NestedInsideItselfProperty)) return NestedInsideItself;
            if (ReferenceEquals(prop, SceneCustomizationsProperty)) return SceneCustomizations;
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            if (ReferenceEquals(prop, StateProperty)) {
                State = (string)value;
                return;
            }
            if (ReferenceEquals(prop, InstanceProperty)) {
                Instance = (ViewElement)value;
                return;
            }
            if (ReferenceEquals(prop, NestedInsideItselfProperty)) {
                NestedInsideItself = (bool)value;
                return;
            }
            if (ReferenceEquals(prop, CustomizationsProperty))
                DataObjectImpl.ThrowCannotSetCollectionProperty("Customizations");
            else if (ReferenceEquals(prop, SceneCustomizationsProperty))
                DataObjectImpl.ThrowCannotSetCollectionProperty("SceneCustomizations");
            base.SetValue(prop, value);
        }

        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty CustomizationsProperty;
        public static readonly DataProperty SceneCustomizationsProperty;
        public static readonly DataProperty InstanceProperty;
        public static readonly DataProperty NestedInsideItselfProperty;
        public static readonly DataProperty StateProperty;

        static SharedControl() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "SharedControl", DataTypeKind.Class,
                typeof(SharedControl), typeof(Control), (Type[])null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, (DataSerializer)null);
            CustomizationsProperty = DataProperty.Create(DataTypeInstance, "Customizations", typeof(DataCollection<Operation>), null, DataPropertyFlags.None);
            SceneCustomizationsProperty = DataProperty.Create(DataTypeInstance, "SceneCustomizations", typeof(DataCollection<SceneCustomization>), null, DataPropertyFlags.None);
            InstanceProperty = DataProperty.Create(DataTypeInstance, "Instance", typeof(ViewElement), null,
                DataPropertyFlags.Transient | DataPropertyFlags.NotUndoable);
            NestedInsideItselfProperty = DataProperty.Create(DataTypeInstance, "NestedInsideItself", typeof(bool), false,
                DataPropertyFlags.Transient | DataPropertyFlags.NotUndoable | DataPropertyFlags.ReadOnly);
            StateProperty = DataProperty.Create(DataTypeInstance, "State", typeof(string), string.Empty, DataPropertyFlags.None);
            DataObjectImpl.SetMetadataCapacity(StateProperty, 1);
            DataObjectImpl.AddMetadata(StateProperty, new SetMetadata() { MergeOldValue = false, Order = SetOrder.First });
        }

        #endregion

        private bool _isChangingState;
        private ITemplateInstance _templateInstance;
        private bool _reapplyOnApplyTemplate;
        private DataCollection<Operation> _customizations;
        private DataCollection<SceneCustomization> _sceneCustomizations;
        private ViewElement _instance;
        private bool _nestedInsideItself;
        private string _state;
    }
}

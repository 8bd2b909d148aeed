using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using System;
using Infragistics.Prototypes.Model.Views.Interactions;


namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    /// <summary>
    /// Base class for edition operations on an item of a scene collection.
    /// </summary>
    /// <typeparam name="TOperation">The type of the change operation.</typeparam>
    /// <typeparam name="TAppliedOperation">The type of the applied change operation.</typeparam>
    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    internal abstract class CollectionOperation<TOperation, TAppliedOperation>
        : EditorOperation<DataObject, TOperation, TAppliedOperation>
        where TOperation : ChangeOperation
        where TAppliedOperation : class, IAppliedOperation<TOperation>
    {
        #region Fields

        /// <summary>
        /// The object that is the scene item from the collection on which the operation operates.
        /// </summary>
        private object _sceneItem;

        /// <summary>
        /// The object that is the view item from the collection on which the operation operates.
        /// </summary>
        /// <remarks>
        /// This field is required whilst the operations has not been applied and therefore there is no registered scene item.
        /// </remarks>
        private object _viewItem;

        /// <summary>
        /// The data type describing the class.
        /// </summary>
        public static readonly new DataType DataTypeInstance;

        /// <summary>
        /// Identifies the <see cref="ViewCollection"/> property.
        /// </summary>
        public static readonly DataProperty ViewCollectionProperty;

        /// <summary>
        /// Identifies the <see cref="SceneCollection"/> property.
        /// </summary>
        public static readonly DataProperty SceneCollectionProperty;

        /// <summary>
        /// Identifies the <see cref="BeforeSceneElement"/> property.
        /// </summary>
        public static readonly DataProperty BeforeSceneElementProperty;

        /// <summary>
        /// Identifies the <see cref="Index"/> property.
        /// </summary>
        public static readonly DataProperty IndexProperty;

        private IDataCollection _viewCollection;
        private IDataCollection _sceneCollection;
        private ViewElement _beforeSceneElement;
        private int _index;
        #endregion

        #region Constructors

        /// <summary>
        /// Registers the data type and the properties of the class.
        /// </summary>
        static CollectionOperation()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Interactions.Operations",
                "CollectionOperation",
                DataTypeKind.Class,
                typeof(CollectionOperation<TOperation, TAppliedOperation>),
                typeof(EditorOperation<DataObject, TOperation, TAppliedOperation>),
                new Type[] { typeof(TOperation), typeof(TAppliedOperation) },
                DataObjectImpl.ThrowCreateInstanceNotSupported,
                LoadTypeMembers,
                null);

            ViewCollectionProperty = DataProperty.Create(DataTypeInstance, "ViewCollection", typeof(IDataCollection), null,
                DataPropertyFlags.ReadOnly | DataPropertyFlags.NotSetParent | DataPropertyFlags.Transient);
            SceneCollectionProperty = DataProperty.Create(DataTypeInstance, "SceneCollection", typeof(IDataCollection), null,
                DataPropertyFlags.ReadOnly | DataPropertyFlags.NotSetParent | DataPropertyFlags.Transient);
            BeforeSceneElementProperty = DataProperty.Create(DataTypeInstance, "BeforeSceneElement", typeof(ViewElement), null,
                DataPropertyFlags.NotSetParent | DataPropertyFlags.Transient);
            IndexProperty = DataProperty.Create(DataTypeInstance, "Index", typeof(int), 0, DataPropertyFlags.None);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionOperation{TOperation, TAppliedOperation}"/> class.
        /// </summary>
        public CollectionOperation()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CollectionOperation{TOperation, TAppliedOperation}"/> class
        /// with the specified sceneCollection, viewCollection, viewItem, beforeSceneElement and index.
        /// </summary>
        /// <param name="mapper">The mapper to use.</param>
        /// <param name="sceneCollection">The target scene collection.</param>
        /// <param name="viewCollection">The result view collection.</param>
        /// <param name="sceneItem">The scene element instance to be part of the target collection.</param>
        /// <param name="viewItem">The view element instance to be part of the result collection.</param>
        /// <param name="index">The index in the scene and view collections.</param>
        /// <param name="beforeSceneElement">The scene element of the collection in which the result element should appear before.</param>
        protected CollectionOperation(IViewSceneMapper mapper, IDataCollection sceneCollection, IDataCollection viewCollection, object sceneItem,
            object viewItem, int index, ViewElement beforeSceneElement)
            : base(sceneCollection.OwnerObject)
        {
            _sceneItem = sceneItem;
            _viewItem = viewItem;
            this.Scope = ObjectReference.GetScope(ObjectReference.Build(mapper.NamescopeRoot, (ViewElement)sceneCollection.OwnerObject));
            this.ViewCollection = viewCollection;
            this.SceneCollection = sceneCollection;
            this.Index = index;
            this.BeforeSceneElement = beforeSceneElement;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the object that is the scene item from the collection on which the operation operates.
        /// </summary>
        public object SceneItem { get { return _sceneItem; } }

        /// <summary>
        /// Gets the object that is the view item from the collection on which the operation operates.
        /// </summary>
        /// <remarks>
        /// This property is required whilst the operations has not been applied and therefore there is no registered scene item.
        /// </remarks>
        public object ViewItem { get { return _viewItem; } }

        /// <summary>
        /// Gets the name of the current scope.
        /// </summary>
        public string Scope
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the result view collection.
        /// </summary>
        public IDataCollection ViewCollection
        {
            get { return _viewCollection; }
            private set
            {
                if (_viewCollection != value)
                {
                    DataObjectImpl.SetValue(this, ViewCollectionProperty, value, null, ref _viewCollection);
                }
            }
        }

        /// <summary>
        /// Gets the target scene collection.
        /// </summary>
        public IDataCollection SceneCollection
        {
            get { return _sceneCollection; }
            private set
            {
                if (_sceneCollection != value)
                {
                    DataObjectImpl.SetValue(this, SceneCollectionProperty, value, null, ref _sceneCollection);
                }
            }
        }

        /// <summary>
        /// Gets or sets the scene element of the collection in which the result element should appear before.
        /// </summary>
        public ViewElement BeforeSceneElement
        {
            get { return _beforeSceneElement; }
            set
            {
                if (_beforeSceneElement != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, BeforeSceneElementProperty, value, null, ref _beforeSceneElement);
                }
            }
        }

        /// <summary>
        /// Gets or sets the index in the scene and view collections.
        /// </summary>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index != value)
                {
                    DataObjectImpl.SetValue(this, IndexProperty, value, null, ref _index);
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Updates the operation to match the state of the specified <paramref name="operation"/>.
        /// </summary>
        /// <param name="operation">The operation to update with.</param>
        public override void Update(IEditorOperation operation)
        {
            base.Update(operation);

            var collectionOperation = (CollectionOperation<TOperation, TAppliedOperation>)operation;

            this.ViewCollection = collectionOperation.ViewCollection;
            this.SceneCollection = collectionOperation.SceneCollection;
            this.Index = collectionOperation.Index;
            this.BeforeSceneElement = collectionOperation.BeforeSceneElement;

            _sceneItem = collectionOperation.SceneItem;
            _viewItem = collectionOperation.ViewItem;
        }

        /// <summary>
        /// Loads the members of the data type.
        /// </summary>
        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ViewCollectionProperty);
            collection.Add(SceneCollectionProperty);
            collection.Add(BeforeSceneElementProperty);
            collection.Add(IndexProperty);
        }

        /// <summary>
        /// Gets the data type of the object.
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Writes the property values of the object.
        /// </summary>
        /// <param name="writer">The writer to write to.</param>
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ViewCollectionProperty, _viewCollection);
            writer.WriteObject(SceneCollectionProperty, _sceneCollection);
            writer.WriteDataObject(BeforeSceneElementProperty, _beforeSceneElement);
            writer.WriteInt(IndexProperty, _index);
            base.WriteValues(writer);
        }

        /// <summary>
        /// Gets the value of the specified property.
        /// </summary>
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == IndexProperty)
                return Index;
            if (prop == ViewCollectionProperty)
                return ViewCollection;
            if (prop == SceneCollectionProperty)
                return SceneCollection;
            if (prop == BeforeSceneElementProperty)
                return BeforeSceneElement;

            return base.GetValue(prop, createDefaultInstance);
        }

        /// <summary>
        /// Sets the value of the specified property.
        /// </summary>
        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == IndexProperty)
            {
                Index = (int)value;
            }
            else if (prop == ViewCollectionProperty)
            {
                ViewCollection = (IDataCollection)value;
            }
            else if (prop == SceneCollectionProperty)
            {
                SceneCollection = (IDataCollection)value;
            }
            else if (prop == BeforeSceneElementProperty)
            {
                BeforeSceneElement = (ViewElement)value;
            }
            else
            {
                base.SetValue(prop, value);
            }
        }
        #endregion
    }
}

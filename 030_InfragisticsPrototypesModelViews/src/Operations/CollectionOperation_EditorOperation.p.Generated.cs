/*
 * Registers CollectionOperation's metadata with the data model: a composite DataType for the open
 * generic class and four DataProperty descriptors. The type records its EditorOperation base and
 * its two generic arguments. Creating an instance through the data model throws. Member loading is
 * deferred to LoadTypeMembers, which adds the four properties to the type's member collection.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    #region Data Type Members
    #endregion // Data Type Members
    
    #region Data Type
    internal abstract partial class CollectionOperation<TOperation, TAppliedOperation> : Infragistics.Prototypes.Model.Views.Interactions.Operations.EditorOperation<Infragistics.Models.Data.DataObject, TOperation, TAppliedOperation>
        where TOperation : Infragistics.Prototypes.Model.Views.Operations.ChangeOperation
        where TAppliedOperation : class, Infragistics.Prototypes.Model.Views.Operations.IAppliedOperation<TOperation>
    {
        #region Fields
        /// <summary>
        /// new hides the base class's DataTypeInstance. Because it is a static field of a generic
        /// class, each pair of type arguments gets its own DataType.
        /// </summary>
        public static readonly new global::Infragistics.Models.Data.DataType DataTypeInstance = new global::Infragistics.Models.Data.DataType(
        ownerNamespace: @"Infragistics.Prototypes.Model.Views.Interactions.Operations",
        localName: @"CollectionOperation",
        kind: global::Infragistics.Models.Data.DataTypeKind.CompositeType,
        systemType: typeof(CollectionOperation<TOperation, TAppliedOperation>),
        baseType: typeof(Infragistics.Prototypes.Model.Views.Interactions.Operations.EditorOperation<Infragistics.Models.Data.DataObject, TOperation, TAppliedOperation>),
        openGenArgsTypes: new global::System.Type[]{typeof(TOperation), typeof(TAppliedOperation)},
        createInstance: global::Infragistics.Models.Data.DataObjectImpl.ThrowCreateInstanceNotSupported,
        onLoadMembers: LoadTypeMembers,
        serializer: null);

        /// <summary>
        /// The two collection properties default to null and are flagged hidden and not cloneable.
        /// </summary>
        public static readonly DataProperty ViewCollectionProperty = DataProperty.Create(DataTypeInstance, "ViewCollection", 
            typeof(IDataCollection),
            null,
            DataPropertyFlags.None | DataPropertyFlags.NotCloneable | DataPropertyFlags.NotCloneable | DataPropertyFlags.Hidden);
        
        public static readonly DataProperty SceneCollectionProperty = DataProperty.Create(DataTypeInstance, "SceneCollection", 
            typeof(IDataCollection),
            null,
            DataPropertyFlags.None | DataPropertyFlags.NotCloneable | DataPropertyFlags.NotCloneable | DataPropertyFlags.Hidden);
        
        /// <summary>
        /// BeforeSceneElement is hidden but, unlike the collections, carries no NotCloneable flag.
        /// </summary>
        public static readonly DataProperty BeforeSceneElementProperty = DataProperty.Create(DataTypeInstance, "BeforeSceneElement", 
            typeof(Infragistics.Prototypes.Model.Views.ViewElement),
            null,
            DataPropertyFlags.None | DataPropertyFlags.Hidden);
        
        /// <summary>
        /// Index is visible, has no extra flags and defaults to 0.
        /// </summary>
        public static readonly DataProperty IndexProperty = DataProperty.Create(DataTypeInstance, "Index", 
            typeof(int),
            0,
            DataPropertyFlags.None);

        #endregion // Fields
        
        #region Properties
        #endregion // Properties
        
        #region Methods
        /// <summary>
        /// Capacity is preset to the four members added next, which are added in the same order as
        /// their declarations.
        /// </summary>
        private static void LoadTypeMembers(
            DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(ViewCollectionProperty);
            collection.Add(SceneCollectionProperty);
            collection.Add(BeforeSceneElementProperty);
            collection.Add(IndexProperty);
        }
        #endregion // Methods

        #region Events
        #endregion // Events
    }
    #endregion // Data Type
}

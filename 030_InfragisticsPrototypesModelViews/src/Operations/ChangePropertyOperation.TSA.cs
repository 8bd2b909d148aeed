using System;
using Infragistics.Models.Data;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Models.Data.Serialization;


namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
using System.CodeDom.Compiler;


/// <summary>
/// Describes an operation that changes the value of a property.
/// </summary>
/// <commentary>
/// This abstract operation is used by the bulk of the property change operations within the data model.
/// </commentary>
[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
internal abstract class ChangePropertyOperation<TTarget, TOperation, TAppliedOperation> : EditorOperation<TTarget, TOperation, TAppliedOperation>
    where TTarget : DataObject
    where TOperation : ChangeOperation
    where TAppliedOperation : class, IAppliedChangeProperty<TOperation>
{

private readonly TTarget _viewTarget;
private readonly DataProperty _property;

public static readonly DataType DataTypeInstance;

private object _viewNewValue;
private object _sceneOldValue;
private object _sceneNewValue;


#region Protected Constructors

/// <summary>
/// Initializes a new instance of a ChangePropertyOperation.
/// </summary>
/// <param name="sceneTarget">
/// The scene object on which the property will be changed.
/// </param>
/// <param name="viewTarget">
/// The view object that will be changed when the operation is applied.
/// </param>
/// <param name="property">
/// Indicates the property that will be changed 
/// when the operation is applied.
/// </param>
/// <param name="sceneNewValue">
/// Indicates the new value that the scene editor 
/// will be assigned when the operation is applied.
/// </param>
/// <param name="sceneOldValue">
/// Provides the previous scene editor value, for 
/// use when the operation is rolled back.
/// </param>
/// <param name="viewNewValue">
/// Indicates the new value that the view object 
/// will be assigned when the operation is applied.
/// </param>
protected ChangePropertyOperation(TTarget sceneTarget, TTarget viewTarget, DataProperty property, 
    object sceneNewValue, object sceneOldValue, object viewNewValue)
    : base(sceneTarget)
{



    this._viewTarget = viewTarget;
    this._property = property;

    this.SceneNewValue = sceneNewValue;
    this.SceneOldValue = sceneOldValue;
    this.ViewNewValue = viewNewValue;



}

#endregion // Protected Constructors



#region Instance Properties


/// <summary>
/// Gets the target on which the property will be changed.
/// </summary>
public TTarget ViewTarget 
{
    get
    {
        return this._viewTarget;
    }
}

/// <summary>
/// Gets the property that will be changed when the 
/// operation is applied.
/// </summary>
public DataProperty Property 
{
    get
    {
        return this._property;
    }
}

#endregion // Instance Properties

#region Rollback
public override void Rollback()
{
    this.Property.SetValue(this.SceneTarget, this.SceneOldValue);
}
#endregion // Rollback

#region Merge
public override bool Merge(IMergeContext context, IList<IEditorOperation> operations)
{


    DataObject newSceneValue = this.SceneNewValue as DataObject;

    if (context.WasAddedInCurrentContext(this.SceneTarget) 
        && (newSceneValue == null || context.IsNewObject(newSceneValue) || context.WasAddedInCurrentContext(newSceneValue)))
    {
        // if new scene value wasn't set in this edit we don't have to worry about it. The application of the setoperation will take care of that.
        
        // Update the view target
        this.Property.SetValue(this.ViewTarget, this.ViewNewValue);

        return true;
    }

    return false;
}

protected virtual void UpdateNewValue(IMergeContext context, object sceneNewValue, object viewNewValue)
{
    this.SceneNewValue = sceneNewValue;
    this.ViewNewValue = viewNewValue;
}

protected virtual void UpateSceneOldValue(IMergeContext context, object sceneOldValue)
{
    this.SceneOldValue = sceneOldValue;
}

#endregion // Merge

public ChangePropertyOperation()
{
}

#region Type Builder
private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
{
    collection.Capacity = 3;
    collection.Add(ViewNewValueProperty);
    collection.Add(SceneOldValueProperty);
    collection.Add(SceneNewValueProperty);
}
#endregion // Type Builder

#region Instance Methods

public override DataType GetDataType()
{
    return DataTypeInstance;
}

protected override void WriteValues(IDataPropertyWriter writer)
{
    writer.WriteObject(ViewNewValueProperty, _viewNewValue);
    writer.WriteObject(SceneOldValueProperty, _sceneOldValue);
    writer.WriteObject(SceneNewValueProperty, _sceneNewValue);
    base.WriteValues(writer);
}

#endregion // Instance Methods

#region Type Accessors
protected override object GetValue(DataProperty prop, bool createDefaultInstance)
{
    switch (prop.Name.Length)
    {
        case 12:
            if (prop == ViewNewValueProperty)
                return this.ViewNewValue;
            break;
        case 13:
            if (prop == SceneOldValueProperty)
                return this.SceneOldValue;
            else if (prop == SceneNewValueProperty)
                return this.SceneNewValue;
            break;
    }

    return base.GetValue(prop, createDefaultInstance);
}

protected override void SetValue(DataProperty prop, object value)
{
    switch (prop.Name.Length)
    {
        case 12:
            if (prop == ViewNewValueProperty)
            { this.ViewNewValue = value; return; }
            break;
        case 13:
            if (prop == SceneOldValueProperty)
            { this.SceneOldValue = value; return; }
            else if (prop == SceneNewValueProperty)
            { this.SceneNewValue = value; return; }
            break;
    }

    base.SetValue(prop, value);
}

#endregion // Type Accessors
#region Properties
/// <summary>
/// Provides the new value for the view, so that it may be updated when it changes.
/// </summary>
public object ViewNewValue
{
    get
    {
        return this._viewNewValue;
    }
    set
    {
        if (this._viewNewValue != value)
            DataObjectImpl.SetObjectValue(this, ViewNewValueProperty, value, null, ref this._viewNewValue);
    }
}

public static readonly DataProperty ViewNewValueProperty;

/// <summary>
/// Provides the old value of the scene editor.
/// </summary>
public object SceneOldValue
{
    get
    {
        return this._sceneOldValue;
    }
    set
    {
        if (this._sceneOldValue != value)
            DataObjectImpl.SetObjectValue(this, SceneOldValueProperty, value, null, ref this._sceneOldValue);
    }
}

public static readonly DataProperty SceneOldValueProperty;

/// <summary>
/// Provides the new value of the scene editor.
/// </summary>
public object SceneNewValue
{
    get
    {
        return this._sceneNewValue;
    }
    set
    {
        if (this._sceneNewValue != value)
            DataObjectImpl.SetObjectValue(this, SceneNewValueProperty, value, null, ref this._sceneNewValue);
    }
}

public static readonly DataProperty SceneNewValueProperty;

#endregion // Properties

static ChangePropertyOperation()
{
    DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Interactions.Operations", 
        "ChangePropertyOperation", DataTypeKind.Class, typeof(ChangePropertyOperation<TTarget, TOperation, TAppliedOperation>), 
        typeof(EditorOperation<TTarget, TOperation, TAppliedOperation>), 
        new Type[] { typeof(TTarget), typeof(TOperation), typeof(TAppliedOperation) }, 
        DataObjectImpl.ThrowCreateInstanceNotSupported, 
        LoadTypeMembers);

    ViewNewValueProperty = DataProperty.Create(DataTypeInstance, "ViewNewValue", typeof(object), null, DataPropertyFlags.None | DataPropertyFlags.None);
    SceneOldValueProperty = DataProperty.Create(DataTypeInstance, "SceneOldValue", typeof(object), null, DataPropertyFlags.None | DataPropertyFlags.None);
    SceneNewValueProperty = DataProperty.Create(DataTypeInstance, "SceneNewValue", typeof(object), null, DataPropertyFlags.None | DataPropertyFlags.None);
}

} // ChangePropertyOperation
} // namespace Infragistics.Prototypes.Model.Views.Interactions.Operations

using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using System.CodeDom.Compiler;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Clone;
namespace Infragistics.Prototypes.Model.Views {

/// <summary>
/// Provides a base class for elements in the design-time model.
/// </summary>
[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
public class ViewElement : DataObject, ICustomCloneable
{
  /// <summary>
  /// Provides access to the runtime type for objects of this class.
  /// </summary>
  public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "ViewElement", DataTypeKind.CompositeType, typeof(ViewElement), typeof(DataObject), null, (t) => new ViewElement(), LoadTypeMembers, null);

  /// <summary>
  /// Identifies the Id data member.
  /// </summary>
  public static readonly DataProperty IdProperty = DataProperty.Create(DataTypeInstance, "Id", typeof(string), string.Empty, DataPropertyFlags.None);

  /// <summary>
  /// Identifies the Name data member.
  /// </summary>
  public static readonly DataProperty NameProperty = DataProperty.Create(DataTypeInstance, "Name", typeof(string), string.Empty);

  /// <summary>
  /// Identifies the Deleted data member.
  /// </summary>
  public static readonly DataProperty DeletedProperty = DataProperty.Create(DataTypeInstance, "Deleted", typeof(bool), false);

  /// <summary>
  /// Identifies the ParentElement data member.
  /// </summary>
  public static readonly DataProperty ParentElementProperty = DataProperty.Create(DataTypeInstance, "ParentElement", typeof(ViewElement), null, (DataPropertyFlags)74);

  /// <summary>
  /// Identifies the ParentProperty data member.
  /// </summary>
  public static readonly DataProperty ParentPropertyProperty = DataProperty.Create(DataTypeInstance, "ParentProperty", typeof(DataProperty), null, (DataPropertyFlags)130);

  #region Regular Properties

  private string _id;
  /// <summary>
  /// Gets or sets the value of the Id property.
  /// </summary>
  public string Id
  {
    get
      {
        return _id;
      }
    set
    {
      if (_id != value)
      {
        DataObjectImpl.ValidateStringValue(value, "Id");
        DataObjectImpl.SetValue(this, IdProperty, value, null, ref _id);
      }
    }
  }

  private string _name;
  /// <summary>
  /// Gets or sets the value of the Name property.
  /// </summary>
  public string Name
  {
    get
      {
        return _name;
      }
    set
    {
      if (_name != value)
      {
        DataObjectImpl.ValidateStringValue(value, "Name");
        DataObjectImpl.SetValue(this, NameProperty, value, null, ref _name);
      }
    }
  }

  private bool _deleted;
  /// <summary>
  /// Gets or sets the value of the Deleted property.
  /// </summary>
  public bool Deleted
  {
    get
      {
        return _deleted;
      }
    set
    {
      if (_deleted != value)
      {
        DataObjectImpl.SetValue(this, DeletedProperty, value, null, ref _deleted);
      }
    }
  }
  #endregion // Regular Properties

  #region Parent Properties
  private ViewElement _parentElement;
  /// <summary>
  /// Gets or sets the value of the ParentElement property.
  /// </summary>
  /// <remarks>
  /// This property is a parent property. Because of this, the value cannot be set through the accessor directly and instead
  /// will only be set when a value is assigned to child properties.
  /// </remarks>
  public ViewElement ParentElement
    {
      get
        {
          return _parentElement;
        }
    }

  /// <summary>
  /// Gets the value of the ParentProperty property.
  /// </summary>
  public DataProperty ParentProperty
  {
    get
    {
      return _parentProperty;
    }
  }
  private DataProperty _parentProperty;
  #endregion // Parent Properties

	public View OwnerView
	{
		get
		{
			ViewElement e = this;
			do
			{
				e = e.GetVisualParent();
				var view = e as View;
				
				if ( view != null )
				{
					return view;
				}
			}
			while ( e != null );

			return this as View;
		}
	}

  public virtual bool HasDefaultText { get { return false; } }
  
  public ViewElement LastParent { get; internal set; }

  public DataProperty LastParentProperty { get; internal set; }

  public static string NewId()
  {
    return Guid.NewGuid().ToString();
  }

  private void OnSetParent(DataObject parent, DataProperty property)
  {
    this.LastParent = parent as ViewElement;
    this.LastParentProperty = property;
  }

  private void OnInitialized()
	{
    this.Id = ViewElement.NewId();
	}

  public virtual IBindScopeRoot GetBindScopeRoot(bool checkLastParent = false)
  {
    var element = this;
    do
    {
      element = element.GetVisualParent(false) ?? (checkLastParent ? element.LastParent : null);
      IBindScopeRoot scopeRoot = element as IBindScopeRoot;

      if ( scopeRoot != null )
      {
        return scopeRoot;
      }
    }
    while ( element != null );

    return null;
  }

	public virtual ViewElement GetVisualParent( bool checkLastParent = false )
	{
    var element = this.ParentElement;
    if (null == element) {
      if (!checkLastParent)  {
        return null;
      }

      element = this.LastParent;
    }

    return element;
	}

  public virtual ViewElement GetLogicalParent()
  {
    return this.ParentElement;
   
  }

	public virtual bool CanMoveTo( Control container )
	{
		return !( container is AnnotationsLayer );
	}

	public virtual void OnUserRemove()
	{
	}
	
	public IEnumerable<TElement> VisualAncestors<TElement>( bool checkLastParent = false ) where TElement : class
	{
		ViewElement element = this;
		do
		{
			element = element.GetVisualParent( checkLastParent );
			var asT = element as TElement;
			if ( asT != null )
			{
				yield return asT;
			}
		}
		while ( element != null );
	}

  public IEnumerable<TElement> AncestorsAndSelf<TElement>() where TElement : class
  {
    return this.Ancestors<TElement>(false, true);   
  }

  public IEnumerable<TElement> Ancestors<TElement>(bool checkLastParent = false, bool returnSelf = false) where TElement : class
	{
    if ( returnSelf )
    {
      var self = this as TElement;
      if ( self != null )
      {
        yield return self;
      }
    }
		
    ViewElement element = this;
		do
		{
      element = element.ParentElement ?? (checkLastParent ? element.LastParent : null);
      var asT = element as TElement;
			if ( asT != null )
			{
				yield return asT;
			}
		}
		while ( element != null );
	}
  
	public TElement GetFirstAncestor<TElement>( bool checkLastParent = false ) where TElement : class
	{
		return Ancestors<TElement>( checkLastParent ).FirstOrDefault();
	}

  public bool IsAncestorOf( ViewElement element )
  {
    return element.Ancestors<ViewElement>().Contains( this );
  }

  public bool IsAncestorOrSelf( ViewElement element )
  {
    return element.Ancestors<ViewElement>().Contains( this ) || ( element == this );
  }

	public override string ToString()
	{
		return GetDataType().Name + ( string.IsNullOrEmpty( Name ) ? string.Empty : "[" + this.Name + "]" ) + "(" + this.Id + ")";
	}

  public IDataCollection GetParentCollection()
  {
    if ( ParentProperty != null && ParentProperty.Type.IsCollection )
    {
      return (IDataCollection)ParentProperty.GetValue( ParentElement );
    }

    return null;
  }

  /// <summary>
  /// Asserts whether or not the given value would be a valid value for the property.
  /// </summary>
  /// <remarks>
  /// Override this if you have specialized needs.
  /// </remarks>
  public virtual bool IsValidValue( DataProperty property, object value )
  {
    return true;
  }

	void ICustomCloneable.CopyFrom( DataObject source, CloneContext context  )
	{
		this.CustomCopyFrom( source, context );
	}

  internal protected virtual void OnElementAttached( KeyFrame owner, string parent, ViewElement attachedControl, string attachedControlScope )
  {
  }

  internal protected virtual void OnElementDetached( KeyFrame owner, string parent, ViewElement detachedControl, string detachedControlScope )
  {
  }

	protected virtual void CustomCopyFrom( DataObject source, CloneContext context )
	{
		if ( context.CloneId )
			this.Id = ( (ViewElement)source ).Id;
	}

  public ViewElement( )
  {
    Initialize();
		OnInitialized();
  }

  private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
  {
		collection.Capacity = 5;
		collection.Add(IdProperty);
		collection.Add(NameProperty);
		collection.Add(DeletedProperty);
		collection.Add(ParentElementProperty);
		collection.Add(ParentPropertyProperty);
  }

  public override DataType GetDataType()
  {
    return DataTypeInstance;
  }

  protected override void WriteValues(IDataPropertyWriter writer)
  {
    writer.WriteString(IdProperty, this._id);
    writer.WriteString(NameProperty, this._name);
    writer.WriteBool(DeletedProperty, this._deleted);
    writer.WriteDataObject(ParentElementProperty, this._parentElement);
    writer.WriteDataObject(ParentPropertyProperty, this._parentProperty);
    base.WriteValues(writer);
  }

  protected override object GetValue(DataProperty prop, bool createDefaultInstance)
  {
    switch (prop.Name)
    {
      case "Id":
      if (prop == IdProperty)
      {
        return this.Id;
      }
      break;

      case "Name":
      if (prop == NameProperty)
      {
        return this.Name;
      }
      break;

      case "Deleted":
      if (prop == DeletedProperty)
      {
        return this.Deleted;
      }
      break;

      case "ParentElement":
      if (prop == ParentElementProperty)
      {
        return this.ParentElement;
      }
      break;

      case "ParentProperty":
      if (prop == ParentPropertyProperty)
      {
        return this.ParentProperty;
      }
      break;

    }
    return base.GetValue(prop, createDefaultInstance);
  }

  protected override void SetValue(DataProperty prop, object value)
  {
    bool validPropertyAssignment = true;
    switch (prop.Name)
    {
      case "Id":
      if (prop == IdProperty)
      {
        this.Id = (string)value;
      }
      else
      {
        validPropertyAssignment = false;
      }
      break;

      case "Name":
      if (prop == NameProperty)
      {
        this.Name = (string)value;
      }
      else
      {
        validPropertyAssignment = false;
      }
      break;

      case "Deleted":
      if (prop == DeletedProperty)
      {
        this.Deleted = (bool)value;
      }
      else
      {
        validPropertyAssignment = false;
      }
      break;

      case "ParentElement":
      if (prop == ParentElementProperty)
      {
        DataObjectImpl.ThrowCannotSetParentProperty("ParentElement");
      }
      else
      {
        validPropertyAssignment = false;
      }
      break;

      case "ParentProperty":
      if (prop == ParentPropertyProperty)
      {
        DataObjectImpl.ThrowCannotSetParentPropertyProperty("ParentProperty");
      }
      else
      {
        validPropertyAssignment = false;
      }
      break;

      default:
      validPropertyAssignment = false;
      break;
    }
    if (!validPropertyAssignment)
    {
    base.SetValue(prop, value);
    }
  }
  #region ParentProperty Initialization

  /// <summary>
  /// Called when another <see cref="DataObject"/> defines a <see cref="DataPropertyKind.Parent"/> property on this object.
  /// </summary>
  /// <remarks>
  /// <para class="body">
  /// The typed property, e.g. ParentElement, on this object
  /// will have been set already. The implementation of this method should set the non-typed property, in this case ParentProperty
  /// to the <see cref="DataProperty"/> determined by <paramref name="property"/>.
  /// </para>
  /// </remarks>
  /// <param name="parent">The parent object.</param>
  /// <param name="property">The property on the parent object.</param>
  protected override void SetParent(DataObject parent, DataProperty property)
  {
    ViewElement parentElement = parent as ViewElement;
    if (parentElement != null)
    {
      if (this._parentElement == null)
      {

        ViewElement oldParentElement = this._parentElement;
        ViewElement newParentElement = parentElement;
        if (oldParentElement != newParentElement)
        {
          DataObjectImpl.SetValue(this, ParentElementProperty, newParentElement, null, ref this._parentElement);
        }
        DataProperty oldParentProperty = this._parentProperty;
        DataProperty newParentProperty = property;
        if (oldParentProperty != newParentProperty)
        {
          DataObjectImpl.SetValue(this, ParentPropertyProperty, newParentProperty, null, ref this._parentProperty);
        }
      }
      else
      {
        DataObjectImpl.ThrowObjectAlreadyHasAParent("ParentElement");
      }

    }

    this.OnSetParent( parent, property );
    base.SetParent(parent, property);
  }

  protected override void UnsetParent(DataObject parent)
  {
    if (parent == _parentElement)
    {
      ViewElement smartProperty = this._parentElement;
      if (null != smartProperty)
      {
        DataObjectImpl.SetValue(this, ParentElementProperty, (ViewElement)null, null, ref this._parentElement);
      }
      DataProperty smartProperty1 = this._parentProperty;
      if (null != smartProperty1)
      {
        DataObjectImpl.SetValue(this, ParentPropertyProperty, (DataProperty)null, null, ref this._parentProperty);
      }
    }
    base.UnsetParent(parent);
  }

  #endregion // ParentProperty Initialization

  private void Initialize()
  {
    // ViewElement initialized properties
    this.Id = string.Empty;
    this.Name = string.Empty;
  }

}
}

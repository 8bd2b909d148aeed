using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Reports
{
#region TabularRows
[GeneratedCode( "Infragistics.Models.Data.Language", "1.0.0.0" )]
internal class TabularRows: DataObject
{
	public static readonly DataType DataTypeInstance
		= new DataType( "Infragistics.Reports",
		  			    "TabularRows",
		  			    DataTypeKind.Entity,
		  			    typeof( TabularRows ),
		  			    typeof( DataObject ),
		  			    null,
		  			    t => new TabularRows( ),
		  			    LoadTypeMembers );

	public static readonly DataProperty GroupsProperty 
		= DataProperty.Create( DataTypeInstance, "Groups", typeof( DataCollection<Group> ) );

	public static readonly DataProperty ItemsProperty 
		= DataProperty.Create( DataTypeInstance, "Items", typeof( DataCollection<TabularRow> ) );

	private readonly IEnumerable<string> _possibleProperties = new string[]
	{
		"Left",
		"Top",
		"Width",
		"Height"
	};

	private DataCollection<Group> _groups;

	private DataCollection<TabularRow> _items;

	static TabularRows( )
	{
		DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 );
		SerializationMetadata metadata = new SerializationMetadata( );
		metadata.Content = ItemsProperty;
		DataObjectImpl.AddMetadata( DataTypeInstance, metadata );
	}

	public TabularRows( )
	{
	}
	
	protected override void SetParent( DataObject parent, DataProperty property )
	{
		base.SetParent( parent, property );
		Table = parent as Table;
		Table.PropertyChanged += OnTablePropertyChanged;
	}
	#region OnTablePropertyChanged

	/// <summary>
	/// Table property changed hanlder
	/// </summary>
	/// <param name="sender">Table object</param>
	/// <param name="e">PropertyChanged event arguments</param>
	private void OnTablePropertyChanged( object sender, DataPropertyChangedEventArgs e )
	{
		if ( _possibleProperties.Contains( e.Property.Name ) )
			Raise( PropertyChangedEvent, new DataPropertyChangedEventArgs( e.Property, e.OldValue, e.NewValue ) );
	}
	#endregion OnTablePropertyChanged
	
	#region Table
	/// <summary>
	/// Table to which the current <see cref="TabularRows"/> object belongs to
	/// </summary>
	public Table Table { get; set; }
	#endregion Table
	
	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
		collection.Capacity = 2;
		collection.Add( GroupsProperty );
		collection.Add( ItemsProperty );
	}


	public override DataType GetDataType( )
	{
		return DataTypeInstance;
	}


	#region Serialization
	
	protected override void WriteValues( IDataPropertyWriter writer )
	{
		if ( this._groups != null )
		{
			writer.WriteDataObject( GroupsProperty, this._groups );
		}
		
		if ( this._items != null )
		{
			writer.WriteDataObject( ItemsProperty, this._items );
		}

		base.WriteValues( writer );
	}
	#endregion


	protected override object GetValue( DataProperty prop, bool createDefaultInstance )
	{
		switch ( prop.Name.Length )
		{
			case 5:
				if ( prop == ItemsProperty )
				{
					return this.Items;
				}

				break;

			case 6:
				if ( prop == GroupsProperty )
				{
					return this.Groups;
				}

				break;
		}

		return base.GetValue( prop, createDefaultInstance );
	}


	protected override void SetValue( DataProperty prop, object value )
	{
		switch ( prop.Name.Length )
		{
			case 5:
				if ( prop == ItemsProperty )
				{
					DataObjectImpl.ThrowCannotSetCollectionProperty( "Items" );
				}

				break;

			case 6:
				if ( prop == GroupsProperty )
				{
					DataObjectImpl.ThrowCannotSetCollectionProperty( "Groups" );
				}

				break;
		}

		base.SetValue( prop, value );
	}
	
	
	public DataCollection<Group> Groups
	{
		get
		{
			if ( this._groups == null )
			{
				this._groups = new DataCollection<Group>( this, GroupsProperty );
				DataObjectImpl.NotifyCollectionCreated( this, GroupsProperty, this._groups );
			}
			
			return this._groups;
		}
	}
	
	
	public DataCollection<TabularRow> Items
	{
		get
		{
			if ( this._items == null )
			{
				this._items = new DataCollection<TabularRow>( this, ItemsProperty );
				DataObjectImpl.NotifyCollectionCreated( this, ItemsProperty, this._items );
			}

			return this._items;
		}
	}
}
#endregion TabularRows
}

#pragma warning disable 108

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls {
[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
public class NumericEditor : Control {

	//------ IMPLEMENT DATA TYPE ------------

	/// <summary>
	/// Singleton Type definition instance for this class. This field holds metadata common to all instances of this class.
	/// </summary>
	/// <value>
	/// The data type include metadata property that describes:
	/// <list type="">
	/// <item> <description>The namespace and name of this type being defined such that an equal instance of this type can be reconstructed at runtime.</description> </item>
	/// <item> <description>The kind of data type being defined (see DataTypeKind)</description> </item>
	/// <item> <description>An function that can construct a default instance of this type that can be customized at runtime.</description> </item>
	/// <item> <description>Member information for all properties and methods publically exposed on instances of this type.</description> </item>
	/// </list>
	/// </value>
	#region DataType
	/// <summary>
	/// Singleton Type definition instance for this class.
	/// </summary>
	public static readonly DataType DataTypeInstance = new DataType(@"Infragistics.Prototypes.Model.Views.Controls", @"NumericEditor", DataTypeKind.CompositeType, typeof(NumericEditor), typeof(Control), 
		null, 
		(DataType t) => { return new NumericEditor(); }, LoadTypeMembers, null);
	#endregion // DataType

	#region Type Members

	/// <summary>
	/// The DataProperty instance definition for the Color property that defines metadata for the property such as the types and name of the property.
	/// </summary>
	public static readonly DataProperty ColorProperty = DataProperty.Create(DataTypeInstance, @"Color", ColorDataType.Instance, System.Windows.Media.Colors.White);

	#region LoadTypeMembers

	private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
	{
		collection.Capacity = 1;
		collection.Add(ColorProperty);
	}
	#endregion // LoadTypeMembers

	#endregion // Type Members

	#region AddMetadata 
	/// <summary>
	/// Statically constructs the data type instance and initializes it with metadata.
	/// </summary>
	static NumericEditor()
	{
		// Set default metadata
		DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
		DesignMetadata design = new DesignMetadata();
		{
			design.Width = 100;
			design.Height = 100;
			DataCollection<string> searchTerms = design.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add(@"Number");
			searchTerms.Add(@"Textbox");
		}
		DataObjectImpl.AddMetadata(DataTypeInstance, design);
	}
	#endregion // AddMetadata 

	#region Constructor
    /// <summary>
    /// Initializes a new instance of the <see cref="NumericEditor"/> class.
    /// </summary>
	public NumericEditor() 
	{	
		this.Initialize();
	}
	#endregion // Constructor

	#region Members

	private System.Windows.Media.Color _color;

	#endregion // Members

	#region Properties
	/// <summary>
	/// Gets or sets the Color. 
	/// </summary>
	public System.Windows.Media.Color Color
	{
		get
		{
			return this._color;
		}
		set
		{
            if (_color != value)
            {
				DataObjectImpl.SetValue(this, ColorProperty, value, null, ref _color);
			}
		}
	} 

	#endregion // Properties
	
	#region Methods

	#region GetDataType

	/// <summary>
	/// Returns the DataType describing this type
	/// </summary>
	/// <returns>A DataType object.</returns>
	public override DataType GetDataType()
	{
		return DataTypeInstance;
	}
	#endregion // GetDataType

	#region WriteValues

	/// <summary>
	/// Writes the property values of this object using the specified writer.
	/// </summary>
	/// <param name="writer">The writer to which to write this object's property values.</param>
	/// <remarks>
	/// <para class="body">
	/// The data property values must all be written before the base class property values are
	/// written to guarantee that all properties can be set when reading the data.
	/// </para>
	/// </remarks>
	protected override void WriteValues(IDataPropertyWriter writer)
	{
		writer.WriteObject(ColorProperty, this._color);
		base.WriteValues(writer);
	}
	#endregion // WriteValues

	#region GetValue

	/// <summary>
	/// Returns the value of the specified property.
	/// </summary>
	/// <param name="prop">The data property to get.</param>
	/// <param name="createDefaultInstance">True to create a default value if a default constructor is available for non-value data type values.</param>
	/// <returns>The property value. If no value exists, and a default instance is available, one will be returned of the expected type.</returns>
	protected override object GetValue(DataProperty prop, bool createDefaultInstance)
	{
		switch (prop.Name.Length)
		{
			case 5:
				if (prop == ColorProperty) { return this.Color; }
				break;
		}

		return base.GetValue(prop, createDefaultInstance);
	}

	#endregion // GetValue
	 
	#region SetValue
	/// <summary>
	/// Sets the value of the specified property.
	/// </summary>
	/// <param name="prop">The data property whose value is to be set.</param>
    /// <param name="value">The value to set. This value will be null if ValueExists is false and CanResetAsNull is true.</param>
	protected override void SetValue(DataProperty prop, object value)
	{
		switch (prop.Name.Length)
		{
			case 5:
				if (prop == ColorProperty) { this.Color = (System.Windows.Media.Color)value; return; }
				break;
		}

		base.SetValue(prop, value);
	}
	#endregion // SetValue

	#region Initialize

	private void Initialize()
	{
		this.Color = System.Windows.Media.Colors.White;
	}
	#endregion // Initialize

	#endregion // Methods
}

}

#pragma warning restore 108

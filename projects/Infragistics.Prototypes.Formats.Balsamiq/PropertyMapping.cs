using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
namespace Infragistics.Prototypes.Formats.Balsamiq
{
	/// <summary>
	/// PropertyMapping
	/// </summary>
	[GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	internal class PropertyMapping : DataObject
	{

		#region Constructors

		/// <summary>
		/// Initializes a new instance of PropertyMapping
		/// </summary>
		public PropertyMapping( )
		{
			this.Initialize( );
		}

		/// <summary>
		/// Loads the members of the PropertyMapping data type.
		/// </summary>
		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 4;
			collection.Add( SourceNameProperty );
			collection.Add( TargetNameProperty );
			collection.Add( DefaultValueProperty );
			collection.Add( ConverterProperty );
		}

		#endregion //Constructors

		#region Base Class Overrides

		/// <summary>
		/// Gets the <see cref="DataType"/> that provides metadata about this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#region WriteValues

		/// <summary>
		/// Called to write the property values.
		/// </summary>
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteString( SourceNameProperty, _sourceName );
			writer.WriteString( TargetNameProperty, _targetName );
			writer.WriteString( DefaultValueProperty, _defaultValue );
			writer.WriteString( ConverterProperty, _converter );
			base.WriteValues( writer );
		}

		#endregion //WriteValues

		#region GetValue

		/// <summary>
		/// Returns the value of the specified <see cref="DataProperty"/>.
		/// </summary>
		/// <param name="prop">The property whose value is to be returned.</param>
		/// <param name="createDefaultInstance">If true, this method may return a default instance of the result that can be mutated.</param>
		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			switch ( prop.Name.Length )
			{
				case 9:
					//// ConverterProperty
					if (object.ReferenceEquals(prop, ConverterProperty))
						return this.Converter;

					break;
				case 10:
					//// SourceNameProperty
					if (object.ReferenceEquals(prop, SourceNameProperty))
						return this.SourceName;

					//// TargetNameProperty
					if (object.ReferenceEquals(prop, TargetNameProperty))
						return this.TargetName;

					break;
				case 12:
					//// DefaultValueProperty
					if (object.ReferenceEquals(prop, DefaultValueProperty))
						return this.DefaultValue;

					break;
			}

			return base.GetValue( prop, createDefaultInstance );
		}

		#endregion //GetValue

		#region SetValue

		/// <summary>
		/// Sets the value of the specified <see cref="DataProperty"/>.
		/// </summary>
		/// <param name="prop">The property whose value is to be set.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue( DataProperty prop, object value )
		{
			switch ( prop.Name.Length )
			{
				case 9:
					//// ConverterProperty
					if (object.ReferenceEquals(prop, ConverterProperty))
					{
						this.Converter = (string)value;
						return;
					}

					break;
				case 10:
					//// SourceNameProperty
					if (object.ReferenceEquals(prop, SourceNameProperty))
					{
						this.SourceName = (string)value;
						return;
					}

					//// TargetNameProperty
					if (object.ReferenceEquals(prop, TargetNameProperty))
					{
						this.TargetName = (string)value;
						return;
					}

					break;
				case 12:
					//// DefaultValueProperty
					if (object.ReferenceEquals(prop, DefaultValueProperty))
					{
						this.DefaultValue = (string)value;
						return;
					}

					break;
			}

			base.SetValue( prop, value );
		}

		#endregion //SetValue

		#endregion //Base Class Overrides

		#region Initialize

		/// <summary>
		/// Initializes the instance.
		/// </summary>
		private void Initialize( )
		{
			this.SourceName = string.Empty;
			this.TargetName = string.Empty;
			this.DefaultValue = string.Empty;
			this.Converter = string.Empty;
		}

		#endregion //Initialize

		#region Properties

		#region SourceName

		private string _sourceName;

		public string SourceName
		{
			get
			{
				return _sourceName;
			}
			set
			{
				if ( _sourceName != value )
				{
					DataObjectImpl.ValidateStringValue( value, "SourceName" );
					DataObjectImpl.SetValue( this, SourceNameProperty, value, null, ref _sourceName );
				}
			}
		}
		#endregion //SourceName

		#region TargetName

		private string _targetName;

		public string TargetName
		{
			get
			{
				return _targetName;
			}
			set
			{
				if ( _targetName != value )
				{
					DataObjectImpl.ValidateStringValue( value, "TargetName" );
					DataObjectImpl.SetValue( this, TargetNameProperty, value, null, ref _targetName );
				}
			}
		}
		#endregion //TargetName

		#region DefaultValue

		private string _defaultValue;

		public string DefaultValue
		{
			get
			{
				return _defaultValue;
			}
			set
			{
				if ( _defaultValue != value )
				{
					DataObjectImpl.ValidateStringValue( value, "DefaultValue" );
					DataObjectImpl.SetValue( this, DefaultValueProperty, value, null, ref _defaultValue );
				}
			}
		}
		#endregion //DefaultValue

		#region Converter

		private string _converter;

		public string Converter
		{
			get
			{
				return _converter;
			}
			set
			{
				if ( _converter != value )
				{
					DataObjectImpl.ValidateStringValue( value, "Converter" );
					DataObjectImpl.SetValue( this, ConverterProperty, value, null, ref _converter );
				}
			}
		}
		#endregion //Converter

		#endregion //Properties

		#region Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping DataType

		/// <summary>
		/// The <see cref="DataType"/> instance associated with the <see cref="PropertyMapping"/>
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Formats.Balsamiq"
			, "PropertyMapping"
			, DataTypeKind.Object
			, typeof( Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping )
			, typeof( Infragistics.Models.Data.DataObject )
			, null
			, t => new PropertyMapping()
			, LoadTypeMembers 
			, null
			);
		#endregion //Infragistics.Prototypes.Formats.Balsamiq.PropertyMapping DataType

        #region Member Implementations

		#region SourceName

		/// <summary>
		/// Returns the <see cref="DataProperty"/> that represents the <see cref="SourceName"/> property.
		/// </summary>
		public static readonly DataProperty SourceNameProperty = DataProperty.Create(DataTypeInstance, "SourceName", typeof(global::System.String), string.Empty);
		#endregion //SourceNameProperty

		#region TargetName

		/// <summary>
		/// Returns the <see cref="DataProperty"/> that represents the <see cref="TargetName"/> property.
		/// </summary>
		public static readonly DataProperty TargetNameProperty = DataProperty.Create(DataTypeInstance, "TargetName", typeof(global::System.String), string.Empty);
		#endregion //TargetNameProperty

		#region DefaultValue

		/// <summary>
		/// Returns the <see cref="DataProperty"/> that represents the <see cref="DefaultValue"/> property.
		/// </summary>
		public static readonly DataProperty DefaultValueProperty = DataProperty.Create(DataTypeInstance, "DefaultValue", typeof(global::System.String), string.Empty);
		#endregion //DefaultValueProperty

		#region Converter

		/// <summary>
		/// Returns the <see cref="DataProperty"/> that represents the <see cref="Converter"/> property.
		/// </summary>
		public static readonly DataProperty ConverterProperty = DataProperty.Create(DataTypeInstance, "Converter", typeof(global::System.String), string.Empty);
		#endregion //ConverterProperty

		#endregion //Member Implementations
	}
}

using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents the "NumericEditor" data type.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class NumericEditor : Control
	{
		#region Type Members

		/// <summary>
		/// The <see cref="DataType"/> whose instances are represented by the <see cref="NumericEditor"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Controls", "NumericEditor", DataTypeKind.Normal, typeof( NumericEditor ), typeof( Control ), null, ( t ) => {
			return new NumericEditor();
		}/* factory */, LoadTypeMembers, null/* serializationOptions */ );


		/// <summary>
		/// Identifies the <see cref="Color"/> dynamic property defined in the <see cref="NumericEditor"/> type.
		/// </summary>
		public static readonly DataProperty ColorProperty = DataProperty.Create( DataTypeInstance, "Color", ColorDataType.Instance, Colors.White, DataPropertyFlags.None );


		#endregion // Type Members
	

		#region Static Constructor

		static NumericEditor()
		{
			


			//
			// Set the data type metadata capacity
			//
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 /*dataTypeMetadataCount*/ );

			//
			// Data type metadata
			//
			Infragistics.Prototypes.Model.Design.DesignMetadata designMetadata__8 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
			designMetadata__8.Width=100D;
			designMetadata__8.Height=100D;
			Infragistics.Models.Data.DataCollection<System.String> searchTerms__4 = designMetadata__8.SearchTerms;
			searchTerms__4.Capacity = 2;
			searchTerms__4.Add( "Number" );
			searchTerms__4.Add( "Textbox" );
			Infragistics.Models.Data.DataObjectImpl.AddMetadata( DataTypeInstance, designMetadata__8 );
		}

		#endregion // Static Constructor


		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="NumericEditor"/> class.
		/// </summary>
		public NumericEditor() 
		{
			// Perform additional initialization
			Initialize();
		}
		#endregion // Constructors


		#region Static Members

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 1;
			
			collection.Add( ColorProperty );
		}

		#endregion // Static Members


		#region Base Class Overrides

			#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> whose instances are represented by the <see cref="NumericEditor"/> class.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

			#endregion // GetDataType

		#region WriteValues
		/// <summary>
		/// Writes the values of the instance to a data property writer.
		/// </summary>
		protected override void WriteValues( IDataPropertyWriter writer )
		{
			writer.WriteObject( ColorProperty, _color );
			
			
			
			base.WriteValues( writer );
		}

		#endregion // WriteValues

		#region GetValue

		/// <summary>
		/// Returns the value of the property from the instance.
		/// </summary>
		/// <param name="prop">An instance of <see cref="DataProperty"/>.</param>
		/// <param name="createDefaultInstance">Used with sub-object properties. When true returns a new object instance for non-initialized non-<see cref="DataPropertyFlags.NotSetParent"/> object properties.</param>
		protected override object GetValue( DataProperty prop, bool createDefaultInstance )
		{
			switch ( prop.Name.Length )
			{
				case 5: 
				{
					// Color
					if ( (object)prop == (object)ColorProperty )
					{
						return this.Color;
					}
					break;
				}
			}

			return base.GetValue( prop, createDefaultInstance );
		}

		#endregion // GetValue

		#region SetValue

		/// <summary>
		/// Sets the value of an instance property. In the case of collection properties, the call will be ignored.
		/// </summary>
		/// <param name="prop">An instance of <see cref="DataProperty"/>.</param>
		/// <param name="value">The value to be assigned.</param>
		protected override void SetValue( DataProperty prop, object value )
		{
			switch ( prop.Name.Length )
			{
				case 5: 
				{
					// Color
					if ( (object)prop == (object)ColorProperty )
					{
						this.Color = (Color)value;
						return;
					}
					break;
				}
			}

			base.SetValue( prop, value );
		}

		#endregion // SetValue

		#endregion // Base Class Overrides


		#region Initialize
	
		private void Initialize()
		{
	
			

			Color = System.Windows.Media.Colors.White; 
		}
	
		#endregion // Initialize


		#region Public Properties

			#region Color

		private Color _color;


		/// <summary>
		/// Gets or sets the <see cref="System.Windows.Media.Color"/> value for the property.
		/// </summary>
		public Color Color
		{
			get
			{
				
				return _color;
			}
			set
			{
				if ( _color != value )
				{
					Infragistics.Models.Data.DataObjectImpl.SetValue( this, ColorProperty, value, null, ref _color );
				}
			}
		}

			#endregion // Color


		#endregion // Public Properties
	}
}

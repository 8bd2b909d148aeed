using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;


namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents the "Option" data type.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
	public class Option : ItemBase
	{

		#region Type Members

		/// <summary>
		/// The <see cref="DataType"/> whose instances are represented by the <see cref="Option"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType( "Infragistics.Prototypes.Model.Views.Controls", "Option", DataTypeKind.Normal, typeof( Option ), typeof( ItemBase ), null, ( t ) => {
			return new Option();
		}/* factory */, LoadTypeMembers, null/* serializationOptions */ );


		/// <summary>
		/// Identifies the <see cref="Text"/> dynamic property defined in the <see cref="Option"/> type.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create( DataTypeInstance, "Text", typeof( string ), String.Empty, DataPropertyFlags.None );

		#endregion // Type Members
	

		#region Static Constructor

		static Option()
		{
			


			//
			// Set the data type metadata capacity
			//
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity( DataTypeInstance, 1 /*dataTypeMetadataCount*/ );

			//
			// Data type metadata
			//
			Infragistics.Prototypes.Model.Design.DesignMetadata designMetadata__8 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
			designMetadata__8.DisplayInToolbox=false;
			designMetadata__8.ControlName="Radio button";
			designMetadata__8.IsMovable=false;
			designMetadata__8.IsSelectable=false;
			designMetadata__8.IsCollapsable=false;
			designMetadata__8.IsSubSelectable=true;
			designMetadata__8.ResizeDirection=Infragistics.Prototypes.Model.Design.ResizeDirections.None;
			designMetadata__8.TextProperty=TextProperty;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata( DataTypeInstance, designMetadata__8 );
		}

		#endregion // Static Constructor


		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="Option"/> class.
		/// </summary>
		public Option() 
		{
			// Perform additional initialization
			Initialize();
		}
		#endregion // Constructors

		#region Public Properties

		#region Group

		/// <summary>
		/// Gets the containing <see cref="OptionGroup"/>.
		/// </summary>
		public OptionGroup Group
		{
			get { return this.ParentControl as OptionGroup; }
		}

		#endregion // Group
		#endregion // Public Properties


		#region Static Members

		private static void LoadTypeMembers( DataType type, DataCollection<DataMember> collection )
		{
			collection.Capacity = 1;
			
			collection.Add( TextProperty );
		}

		#endregion // Static Members


		#region Base Class Overrides

			#region GetDataType

		/// <summary>
		/// Returns the <see cref="DataType"/> whose instances are represented by the <see cref="Option"/> class.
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
			writer.WriteString( TextProperty, _text );
			
			
			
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
				case 4: 
				{
					// Text
					if ( (object)prop == (object)TextProperty )
					{
						return this.Text;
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
				case 4: 
				{
					// Text
					if ( (object)prop == (object)TextProperty )
					{
						this.Text = (string)value;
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
	
			

			this.Text = String.Empty; 
		}
	
		#endregion // Initialize


		#region Public Properties

			#region Text

		private string _text;


		/// <summary>
		/// Gets or sets the <see cref="System.String"/> value for the property.
		/// </summary>
		public string Text
		{
			get
			{
				
				return _text;
			}
			set
			{
				if ( _text != value )
				{
					Infragistics.Models.Data.DataObjectImpl.ValidateStringValue( value, "Text" );
					Infragistics.Models.Data.DataObjectImpl.SetValue( this, TextProperty, value, null, ref _text );
				}
			}
		}

				#endregion // Text

		#endregion // Public Properties
	}
}

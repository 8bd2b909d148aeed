using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;


namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ButtonBarItem : Infragistics.Prototypes.Model.Views.Controls.ItemBase
	{
		#region Types

		/// <summary>
		/// Holds the type instance for the <see cref="ButtonBarItem"/> class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			typeof(ButtonBarItem).Namespace, typeof(ButtonBarItem).Name, DataTypeKind.Class, typeof(ButtonBarItem),

			typeof(Infragistics.Prototypes.Model.Views.Controls.ItemBase), 
			null, 
				(t) => new ButtonBarItem(),
			LoadTypeMembers);

		#endregion // Types

		#region Fields

		#endregion // Fields

		#region Ctor

		/// <summary>
		/// Initializes a new <see cref="ButtonBarItem"/> class.
		/// </summary>
		public ButtonBarItem() : base()
		{
			Initialize();
		}

		#endregion // Ctor

		#region Members


		#endregion // Members

		#region Base class overrides



		#endregion // Base class overrides

		#region Type Registration

		// Default values
		public static readonly DataProperty TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), "");
		

		static ButtonBarItem()
		{

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Design.DesignMetadata metadataForDesignMetadata = new Infragistics.Prototypes.Model.Design.DesignMetadata();
			metadataForDesignMetadata.DisplayInToolbox = false;
			metadataForDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
			metadataForDesignMetadata.IsMovable = false;
			metadataForDesignMetadata.IsSelectable = false;
			metadataForDesignMetadata.IsCollapsable = false;
			metadataForDesignMetadata.TextProperty = TextProperty;
			metadataForDesignMetadata.IsSubSelectable = true;
			metadataForDesignMetadata.CanDropInAnotherParentInElementsAndLayers = false;
			DataObjectImpl.AddMetadata(DataTypeInstance, metadataForDesignMetadata);
			
		}
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TextProperty);
			
		}
		/// <summary>
		/// Gets the <see cref="DataType"/> representing the type of this exact instance.
		/// </summary>
		/// <returns>The <see cref="DataType"/> for this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes serialized values of writable <see cref="DataProperty"/> members that have non-default value.
		/// </summary>
		/// <param name="writer">The <see cref="IDataPropertyWriter"/> to write values to.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TextProperty, this._text);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value of the specified <see cref="DataProperty"/>.
		/// </summary>
		/// <param name="prop">Target <see cref="DataProperty"/>.</param>
		/// <param name="createDefaultInstance">Determines whether new instance is to be created if property value is <see langword="null"/>.</param>
		/// <returns>Value of specified <see cref="DataProperty"/></returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
			case 4:
				if (prop == TextProperty)
					return Text;
				break;
			default:
				break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of <see cref="DataProperty"/> to the specified value.
		/// </summary>
		/// <param name="prop">Target <see cref="DataProperty"/>.</param>
		/// <param name="value">Value that is to be set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
			case 4:
				if (prop == TextProperty)
				{
					Text = (string)value;
					return;
				}
				break;
			default:
				break;
			}

			base.SetValue(prop, value);
		}

		#endregion // Type Registration

		#region Initialize
		void Initialize()
		{
			this.Text = "";
		}
		#endregion // Initialize

		#region Public properties
		
		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				if (this._text != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue(this, TextProperty, value, null, ref this._text);
				}
			}
		}
		
		#endregion // Public properties
		

		#region Member variables

		private string _text;
		

		#endregion

	}


}

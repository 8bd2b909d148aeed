using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents an item.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ButtonBarItem : ItemBase
	{
		
		/// <summary>
		/// Identifies the <see cref="DataType"/> instance defined by the <see cref="ButtonBarItem"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(
				containingNamespace: "Infragistics.Prototypes.Model.Views.Controls",
				name: "ButtonBarItem",
				kind: DataTypeKind.Class,
				nativeType: typeof(ButtonBarItem),
				baseType: typeof(ItemBase),
				directBaseTypes: null,
				createInstance: t => (object)new ButtonBarItem(),
				loadMembers: LoadTypeMembers,
				writeType: null);
	
	
		/// <summary>
		/// Define the <see cref="string"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="ButtonBarItem.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.ButtonBarItem"/> type.
		/// </summary>
		public static readonly DataProperty TextProperty = DataProperty.Create(
				DataTypeInstance,
				"Text",
				typeof(string),
				string.Empty);
		
		private string _text;
		
		
		/// <summary>
		/// Gets the <see cref="ButtonBar"/> that contains this <see cref="ButtonBarItem"/>.
		/// </summary>
		public ButtonBar ButtonBar
			{
			// Null when the parent control is not a ButtonBar, including when the item is
			// detached.
			get { return this.ParentControl as ButtonBar; }
			}
		
		static ButtonBarItem()
		{

// Cache the metadata capacity of each member that has design metadata
// to avoid resizing the underlying array when the metadata is added.
DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
    // Plain DesignMetadata carries no toolbox size or category, and the item is never shown in the
    // toolbox.
    var metadata = new DesignMetadata();
metadata.DisplayInToolbox = false;

// The item cannot be resized, moved, selected on its own or collapsed. Sub-selection is how the
// designer edits it inside its bar.
metadata.ResizeDirection = ResizeDirections.None;


metadata.IsMovable = false;


metadata.IsSelectable = false;


metadata.IsCollapsable = false;


metadata.TextProperty = TextProperty;
			
metadata.IsSubSelectable = true;

			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

    }

		/// <summary> 
		/// Initializes a new instance of the <see cref="ButtonBarItem"/> class.
		/// </summary>
		public ButtonBarItem()
			{
			this.Initialize();
			}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
			collection.Capacity = 1;
		collection.Add(TextProperty);
			}

		/// <inheritdoc />
		public override DataType GetDataType()
			{
			return DataTypeInstance;
			}

		/// <inheritdoc />
		/// <param name="writer">The writer to which values are written.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
			{
    writer.WriteString(TextProperty, this._text);

				base.WriteValues(writer);
			}

		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> corresponding to the property for which to return a value.</param>
		/// <param name="createDefaultInstance">If true, a default instance will created if the property holds a value type. If false, returns null.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
			{
			int length = prop.Name.Length;

			// "Text" is 4 characters. The length filter must change with the name.
			if (length == 4 && (object)prop == (object)TextProperty)
				{
				return this.Text;
				}
			

			return base.GetValue(prop, createDefaultInstance);
			}
			
		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> instance corresponding to the property for which to assign a value.</param>
		/// <param name="value">The value to be assigned to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
			{
			int length = prop.Name.Length;
			if (length == 4 && (object)prop == (object)TextProperty)
				{
				this.Text = (string)value;
				return;
				}
			


			base.SetValue(prop, value);
			}

		private void Initialize()
			{
			// The item starts with empty text. ButtonBar.LoadDefault supplies the texts for
			// toolbox-created bars.
			this.Text = string.Empty;
		
			}
		
		/// <summary>
		/// Gets or sets the text.
		/// </summary>
		public string Text
			{
			get 
				{
				return this._text;
				}			
				set
				{
				// An equal value returns early, so validation and DataObjectImpl.SetValue run only
				// on a real change.
				if (this._text != value)
					{
					DataObjectImpl.ValidateStringValue(value, "Text");
					DataObjectImpl.SetValue(this, TextProperty, value, null, ref this._text);
					}
				}
			}
		}
}

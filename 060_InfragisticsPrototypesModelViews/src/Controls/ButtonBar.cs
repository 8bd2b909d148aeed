using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Represents a control that displays a set of buttons.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class ButtonBar : TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>
	{
		
		/// <summary>
		/// Identifies the <see cref="DataType"/> instance defined by the <see cref="ButtonBar"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(
				containingNamespace: "Infragistics.Prototypes.Model.Views.Controls",
				name: "ButtonBar",
				kind: DataTypeKind.Class,
				nativeType: typeof(ButtonBar),
				baseType: typeof(TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>),
				directBaseTypes: null,
				createInstance: t => (object)new ButtonBar(),
				loadMembers: LoadTypeMembers,
				writeType: null);
	
	
		/// <summary>
		/// Define the <see cref="Orientation"/> data property
		/// exposed through the <see cref="DataType.Members"/> collection of the <see cref="DataType"/>
		/// instance that is provided through the <see cref="ButtonBar.GetDataType"/> method
		/// for the <see cref="Infragistics.Prototypes.Model.Views.Controls.ButtonBar"/> type.
		/// </summary>
		public static readonly DataProperty OrientationProperty = DataProperty.Create(
				DataTypeInstance,
				"Orientation",
				OrientationDataType.Instance,
				Orientation.Horizontal);
	
		/// <summary>
		/// The field default is Horizontal, set in Initialize to match the DataProperty default.
		/// </summary>
		private Orientation _orientation;
		
		

		
		/// <inheritdoc />
		protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item)
			{
			// The base class calls this to build the event data for a specific item.
			return new ButtonBarItemEventArgs(item);
			}

		/// <summary>
		/// A bar added from the toolbox gets three items, with the first one selected. The item
		/// texts are literal strings, not localized resources.
		/// </summary>
		private static void LoadDefault(DataObject obj)
			{
			ButtonBar ctrl = (ButtonBar)(object)obj;

// Initialize properties to default values when loading from the toolbox.

ctrl.Items.Add(new ButtonBarItem { Text = "Button1", IsSelected = true });
ctrl.Items.Add(new ButtonBarItem { Text = "Button2" });
ctrl.Items.Add(new ButtonBarItem { Text = "Button3" });

			}
		static ButtonBar()
		{

// Cache the metadata capacity of each member that has design metadata
// to avoid resizing the underlying array when the metadata is added.
DataObjectImpl.SetMetadataCapacity(OrientationProperty, 1);
    // Capacity 1 matches this single AddMetadata on OrientationProperty.
    var metadata = new PropertyDesignMetadata();
metadata.Description = SR.ButtonDirection;
			DataObjectImpl.AddMetadata(OrientationProperty, metadata);

}

		/// <summary> 
		/// Initializes a new instance of the <see cref="ButtonBar"/> class.
		/// </summary>
		public ButtonBar()
			{
			this.Initialize();
			}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
			{
			collection.Capacity = 1;
		collection.Add(OrientationProperty);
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
    writer.WriteObject(OrientationProperty, this._orientation);

				base.WriteValues(writer);
			}

		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> corresponding to the property for which to return a value.</param>
		/// <param name="createDefaultInstance">If true, a default instance will created if the property holds a value type. If false, returns null.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
			{
			int length = prop.Name.Length;

			// "Orientation" is 11 characters. Update the length if the property is renamed, or the
			// call falls through to the base.
			if (length == 11 && (object)prop == (object)OrientationProperty)
				{
				return this.Orientation;
				}
			

			return base.GetValue(prop, createDefaultInstance);
			}
			
		/// <inheritdoc />
		/// <param name="prop">The <see cref="DataProperty"/> instance corresponding to the property for which to assign a value.</param>
		/// <param name="value">The value to be assigned to the property.</param>
		protected override void SetValue(DataProperty prop, object value)
			{
			int length = prop.Name.Length;
			if (length == 11 && (object)prop == (object)OrientationProperty)
				{
				this.Orientation = (Orientation)value;
				return;
				}
			


			base.SetValue(prop, value);
			}

		private void Initialize()
			{
			// Keep this in step with the Horizontal default passed to DataProperty.Create.
			this.Orientation = Orientation.Horizontal;
		
			}
		
		/// <summary>
		/// Gets or sets the orientation.
		/// </summary>
		public Orientation Orientation
			{
			get 
				{
				return this._orientation;
				}			
				set
				{
				if (this._orientation != value)
					{
					DataObjectImpl.SetValue(this, OrientationProperty, value, null, ref this._orientation);
					}
				}
			}
		}
}

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Text;
using Infragistics.Prototypes.Model.Text;
namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents a badge displayed on a prototype.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Badge : Infragistics.Prototypes.Model.Views.Controls.Button
	{
		#region Fields
		/// <summary>
		/// Defines the data type instance corresponding to the type
		/// </summary>
		public static readonly DataType DataTypeInstance;
		#endregion Fields
		#region Properties
		/// <summary>
		/// Returns all badges.
		/// </summary>
		public static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList
		{
			get
			{
				Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition bigCount = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Big Number", Name = Badge.GetTypeName(BadgeType.BigNumber), ValueAssignments = new Dictionary<DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 16D }, { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 218, 0, 10) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold }, { TypeProperty, Badge.GetTypeName(BadgeType.BigNumber) } }, ResourceKey = "BadgeMenuTemplateData" };
				Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition bigExclamationCount = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Big Exclamation Mark", Name = Badge.GetTypeName(BadgeType.BigExclamationMark), ValueAssignments = new Dictionary<DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "!" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 16D }, { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 218, 0, 10) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold }, { TypeProperty, Badge.GetTypeName(BadgeType.BigExclamationMark) } }, ResourceKey = "BadgeMenuTemplateData" };
				Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition smallCount = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Small Number", Name = Badge.GetTypeName(BadgeType.SmallNumber), ValueAssignments = new Dictionary<DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 11D }, { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 218, 0, 10) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold }, { TypeProperty, Badge.GetTypeName(BadgeType.SmallNumber) } }, ResourceKey = "BadgeSmallMenuTemplateData" };
				Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition smallExclamationCount = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Small Exclamation Mark", Name = Badge.GetTypeName(BadgeType.SmallExclamationMark), ValueAssignments = new Dictionary<DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "!" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 11D }, { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 218, 0, 10) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold }, { TypeProperty, Badge.GetTypeName(BadgeType.SmallExclamationMark) } }, ResourceKey = "BadgeSmallMenuTemplateData" };
				Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition tableView = new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Table View", Name = Badge.GetTypeName(BadgeType.TableView), ValueAssignments = new Dictionary<DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "1" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 16D }, { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb(255, 141, 153, 177) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold }, { TypeProperty, Badge.GetTypeName(BadgeType.TableView) } }, ResourceKey = "BadgeTableViewTemplateData" };
				return new[] { bigCount, bigExclamationCount, smallCount, smallExclamationCount, tableView };
			}
		}
		#endregion Properties
		#region Methods
		#region Static Methods
		/// <summary>
		/// Loads a default <see cref="Badge"/> for the given instance.
		/// </summary>
		/// <param name="obj">The data object being loaded.</param>
		public static void LoadDefault(DataObject obj)
		{
			Badge instance = (Badge)obj;
			instance.FontFamily = ThemeDefaultValues.FontFamily;
			instance.Text = "1";
			instance.Type = Badge.GetTypeName(BadgeType.BigNumber);
		}
		/// <summary>
		/// Returns the name of a badge given the enumeration type.
		/// </summary>
		/// <param name="counterType">The enumeration for the badge.</param>
		/// <returns>The badge type name.</returns>
		public static string GetTypeName(BadgeType counterType)
		{
			return string.Format(BadgeTypeFormat, counterType);
		}
		/// <summary>
		/// Returns the badge description of a given type.
		/// </summary>
		/// <param name="type">A bagde type.</param>
		/// <param name="elementList">List of possible badges.</param>
		/// <returns>A string.</returns>
		public static string GetTypeDescription(string type, Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] elementList)
		{
			var result = elementList.FirstOrDefault(el => el.Name == type);
			if (result != null)
				return result.Description;
			return string.Empty;
		}
		/// <summary>
		/// Returns the default button background value.
		/// </summary>
		/// <returns>Returns a background color.</returns>
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return System.Windows.Media.Color.FromArgb(255, 218, 0, 10);
		}
		/// <summary>
		/// Returns the default button font size.
		/// </summary>
		/// <returns>Returns a double value</returns>
		protected override double GetDefaultFontSize()
		{
			return 16D;
		}
		/// <summary>
		/// Returns the default font style of the button.
		/// </summary>
		/// <returns>A font style.</returns>
		protected override Infragistics.Prototypes.Model.Views.Controls.FontStyle GetDefaultFontStyle()
		{
			return Infragistics.Prototypes.Model.Views.Controls.FontStyle.Bold;
		}
		/// <summary>
		/// Returns the default foreground color of the button.
		/// </summary>
		/// <returns>Returns a color value.</returns>
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Colors.White;
		}
		#endregion Static Methods
		/// <summary>
		/// Static constructor.
		/// </summary>
		static Badge()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Badge", DataTypeKind.Class, typeof(Badge), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null,
				(DataType t) => new Badge(),
				(DataType type, DataCollection<DataMember> collection) => LoadTypeMembers(type, collection));
			TypeProperty = DataProperty.Create(DataTypeInstance, "Type", typeof(string), GetTypeName(BadgeType.BigNumber), DataPropertyFlags.None);
			((DataType)DataTypeInstance).SetMetadataCapacity(1);
			ControlDesignMetadata DataTypeInstanceMetadataLocalVar = new ControlDesignMetadata();
			DataTypeInstanceMetadataLocalVar.Width = double.NaN;
			DataTypeInstanceMetadataLocalVar.Height = double.NaN;
			DataTypeInstanceMetadataLocalVar.ResizeDirection = ResizeDirections.None;
			DataTypeInstanceMetadataLocalVar.Index = 1;
			DataCollection<string> DataTypeInstanceMetadataLocalVarSearchTerms = DataTypeInstanceMetadataLocalVar.SearchTerms;
			DataTypeInstanceMetadataLocalVarSearchTerms.Capacity = 3;
			DataTypeInstanceMetadataLocalVarSearchTerms.Add("Numeric");
			DataTypeInstanceMetadataLocalVarSearchTerms.Add("Number");
			DataTypeInstanceMetadataLocalVarSearchTerms.Add("Quantity");
			DataTypeInstanceMetadataLocalVar.Category = ControlCategory.General;
			DataTypeInstanceMetadataLocalVar.LoadDefault = Badge.LoadDefault;
			DataTypeInstanceMetadataLocalVar.ControlName = SR.Badge;
			DataTypeInstanceMetadataLocalVar.ImageResource = "IOSBadgeImage";
			DataTypeInstanceMetadataLocalVar.HideEnableDisableAllIteractionsAction = true;
			((DataType)DataTypeInstance).AddMetadata(DataTypeInstanceMetadataLocalVar);
		}
		#region Instance Methods
		/// <summary>
		/// Initializes a new instance of <see cref="Badge"/>.
		/// </summary>
		public Badge()
		{
			this.Initialize();
		}
		/// <summary>
		/// Loads the member collection for the given type.
		/// </summary>
		/// <param name="type">Type being loaded.</param>
		/// <param name="collection">Collection that will contain the members.</param>
		private static new void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TypeProperty);
		}
		/// <summary>
		/// Gets the type instance describing the current instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		/// <summary>
		/// Writes the values to the given writer.
		/// </summary>
		/// <param name="writer">The writer to which to write the values.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteString(TypeProperty, this._type);
			base.WriteValues(writer);
		}
		/// <summary>
		/// Gets the value of a property.
		/// </summary>
		/// <param name="prop">The property to get.</param>
		/// <param name="createDefaultInstance">Whether default instances should be created for uninitialized object and collection properties. <c>true</c> by default.</param>
		/// <returns>The property value.</returns>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
			case 4:
				if (object.ReferenceEquals(prop, TypeProperty))
					return this.Type;
				break;
			}
			return base.GetValue(prop, createDefaultInstance);
		}
		/// <summary>
		/// Sets the value of a property.
		/// </summary>
		/// <param name="prop">The property to set.</param>
		/// <param name="value">The value to set.</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
			case 4:
				if (object.ReferenceEquals(prop, TypeProperty))
				{
					this.Type = (string)value;
					return;
				}
				break;
			}
			base.SetValue(prop, value);
		}
		/// <summary>
		/// Initializes all default values on the current instance.
		/// </summary>
		private void Initialize()
		{
			this.Type = GetTypeName(BadgeType.BigNumber);
		}
		#endregion Instance Methods
		#endregion Methods
		#region Properties
		/// <summary>
		/// The backing property field for the <see cref="Type"/> property.
		/// </summary>
		private string _type;
		/// <summary>
		/// Format used to build the name of a badge type.
		/// </summary>
		private const string BadgeTypeFormat = "Badge{0}";
		/// <summary>
		/// <see cref="DataProperty"/> corresponding to the <see cref="Type"/> property.
		/// </summary>
		public static readonly DataProperty TypeProperty;
		/// <summary>
		/// Gets or sets the type of the badge.
		/// </summary>
		public string Type
		{
			get { return this._type; }
			set
			{
				if (this._type != value)
				{
					DataObjectImpl.ValidateStringValue(value, "Type");
					DataObjectImpl.SetValue<string>(this, TypeProperty, value, null, ref this._type);
				}
			}
		}
		#endregion Properties
	}
}

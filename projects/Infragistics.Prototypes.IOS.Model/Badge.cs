/*
 * Models an iOS badge as a Button subclass whose variant is held in a string Type property, not in
 * the BadgeType enum. GetTypeName turns an enum value into that string, and it feeds the property
 * default, Initialize, LoadDefault and every ElementList entry, so all of them agree on names such
 * as BadgeBigNumber. ElementList supplies the five variants offered in the element picker, each
 * with the property values to apply. LoadDefault is hooked into the design metadata and sets up a
 * badge as the big-number variant. The GetDefault overrides supply Button's defaults for
 * background, font size, font style and foreground.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using System.Windows.Media;
using Infragistics.Prototypes.Model.Views;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents an IOS Badge control.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Badge : Infragistics.Prototypes.Model.Views.Controls.Button
	{
		/// <summary>
		/// The data type instance for the <see cref="Badge"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance =
			new DataType(typeof(Badge).Namespace, "Badge", DataTypeKind.Class, typeof(Badge), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null, (t) => (Object)new Badge(), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);

		/// <summary>
		/// Runs after DataTypeInstance is created; TypeProperty's default,
		/// GetTypeName(BadgeType.BigNumber), equals the value Initialize assigns to each new
		/// instance.
		/// </summary>
		static Badge()
		{
			#region Initialize data properties for Badge

			// Type property
			TypeProperty = DataProperty.Create(DataTypeInstance, "Type", typeof(string), GetTypeName(BadgeType.BigNumber), DataPropertyFlags.None);

			#endregion // Initialize data properties for Badge

			#region Initialize metadata for Badge

			// One slot is reserved for the control metadata added below; no property metadata is
			// attached to Type.
			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			// Initialize Badge control metadata
			var controlMetadata = new ControlDesignMetadata();
			// Width and Height are NaN rather than fixed numbers, paired with
			// ResizeDirections.None.
			controlMetadata.Width = double.NaN;
			controlMetadata.Height = double.NaN;
			controlMetadata.ResizeDirection = ResizeDirections.None;
			controlMetadata.Index = 1;
			var searchTerms = controlMetadata.SearchTerms;
			searchTerms.Capacity = 3;
			searchTerms.Add("Numeric");
			searchTerms.Add("Number");
			searchTerms.Add("Quantity");
			controlMetadata.Category = ControlCategory.Controls;
			// Registers LoadDefault with the design metadata; the direct cast inside it relies on
			// being given a Badge.
			controlMetadata.LoadDefault = new Action<DataObject>(LoadDefault);
			controlMetadata.ControlName = SR.Badge;
			controlMetadata.ImageResource = "IOSBadgeImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);

			#endregion // Initialize metadata for Badge
		}

		/// <summary>
		/// Initializes the property values of a new instance to their defaults.
		/// </summary>
		public Badge()
		{
			// _type starts null, so setting it to the BadgeBigNumber string passes the setter's
			// change check and goes through validation and storage.
			Initialize();
		}

		/// <summary>
		/// Only Type is listed here; the Button base type is passed separately to the DataType
		/// constructor above.
		/// </summary>
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(TypeProperty);
		}

        #region Methods

        #region Public
        /// <summary>
        /// Loads the default implementation based on control's default theme 
        /// and sets it to the Type property.
        /// </summary>
	    public static void LoadDefault(DataObject obj)
	    {
	        // Throws InvalidCastException if obj is not a Badge. The font, text and type set here
	        // match the Big Number picker entry, and that entry's size and colors equal the values
	        // returned by the GetDefault overrides below.
	        var badge = (Badge)obj;
            badge.FontFamily = ThemeDefaultValues.FontFamily;
            badge.Text = "1";
	        badge.Type = GetTypeName(BadgeType.BigNumber);
	    }

        /// <summary>
        /// Returns the data type name suffix for a specific badge type;
        /// </summary>
        public static string GetTypeName(BadgeType counterType)
        {
            // Composite formatting of an enum uses its name, so BadgeType.SmallNumber becomes
            // BadgeSmallNumber; the same strings serve as ElementList names and Type values, which
            // is what GetTypeDescription matches on.
            return string.Format(BadgeTypeFormat, counterType);
        }

        /// <summary>
        /// Returns the badge description.
        /// </summary>
        public static string GetTypeDescription(string type, ElementControlPickerDefinition[]  elementList)
        {
            // Matches by exact, case-sensitive name and takes the first hit; for example,
            // BadgeTableView against ElementList yields Table View. An unknown type gives an empty
            // string, and a null list makes FirstOrDefault throw ArgumentNullException.
            var element = elementList.FirstOrDefault(el => el.Name == type);
            if (element != null)
                return element.Description;
            return string.Empty;
        }

        #endregion // Public

        #endregion // Methods

        /// <summary>
        /// Describes what list of badge elements will be shown in the element picker of the control element on the canvas.
        /// </summary>
        public static ElementControlPickerDefinition[] ElementList
        {
            // Builds a new array and new dictionaries on every read, so a caller may change the
            // result without affecting later reads, at the cost of rebuilding five definitions
            // each time.
            get
            {
                return new ElementControlPickerDefinition[]
                {
                    new ElementControlPickerDefinition
                    {
                        // Every entry assigns the same seven properties, including Type set to the
                        // entry's own Name; the small variants differ by font size 11 and their
                        // own template resource, and Table View differs by its background color.
                        Description = "Big Number",
                        Name = GetTypeName(BadgeType.BigNumber),
                        ValueAssignments = new global::System.Collections.Generic.Dictionary<DataProperty, object>
                        {
                            {FontFamilyProperty, ThemeDefaultValues.FontFamily},
                            {TextProperty, "1"},
                            {FontSizeProperty, 16d},
                            {BackgroundProperty, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)218, (Byte)0, (Byte)10)},
                            {ForegroundProperty, System.Windows.Media.Colors.White},
                            {FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular},
                            {TypeProperty, GetTypeName(BadgeType.BigNumber)}
                        },
                        ResourceData = "BadgeMenuTemplateData"
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Big Exclamation Mark",
                        Name = GetTypeName(BadgeType.BigExclamationMark),
                        ValueAssignments = new global::System.Collections.Generic.Dictionary<DataProperty, object>
                        {
                            {FontFamilyProperty, ThemeDefaultValues.FontFamily},
                            {TextProperty, "!"},
                            {FontSizeProperty, 16d},
                            {BackgroundProperty, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)218, (Byte)0, (Byte)10)},
                            {ForegroundProperty, System.Windows.Media.Colors.White},
                            {FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular},
                            {TypeProperty, GetTypeName(BadgeType.BigExclamationMark)}
                        },
                        ResourceData = "BadgeMenuTemplateData"
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Small Number",
                        Name = GetTypeName(BadgeType.SmallNumber),
                        ValueAssignments = new global::System.Collections.Generic.Dictionary<DataProperty, object>
                        {
                            {FontFamilyProperty, ThemeDefaultValues.FontFamily},
                            {TextProperty, "1"},
                            {FontSizeProperty, 11d},
                            {BackgroundProperty, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)218, (Byte)0, (Byte)10)},
                            {ForegroundProperty, System.Windows.Media.Colors.White},
                            {FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular},
                            {TypeProperty, GetTypeName(BadgeType.SmallNumber)}
                        },
                        ResourceData = "BadgeSmallMenuTemplateData"
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Small Exclamation Mark",
                        Name = GetTypeName(BadgeType.SmallExclamationMark),
                        ValueAssignments = new global::System.Collections.Generic.Dictionary<DataProperty, object>
                        {
                            {FontFamilyProperty, ThemeDefaultValues.FontFamily},
                            {TextProperty, "!"},
                            {FontSizeProperty, 11d},
                            {BackgroundProperty, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)218, (Byte)0, (Byte)10)},
                            {ForegroundProperty, System.Windows.Media.Colors.White},
                            {FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular},
                            {TypeProperty, GetTypeName(BadgeType.SmallExclamationMark)}
                        },
                        ResourceData = "BadgeSmallMenuTemplateData"
                    },
                    new ElementControlPickerDefinition
                    {
                        Description = "Table View",
                        Name = GetTypeName(BadgeType.TableView),
                        ValueAssignments = new global::System.Collections.Generic.Dictionary<DataProperty, object>
                        {
                            {FontFamilyProperty, ThemeDefaultValues.FontFamily},
                            {TextProperty, "1"},
                            {FontSizeProperty, 16d},
                            {BackgroundProperty, System.Windows.Media.Color.FromArgb((Byte)255, (Byte)141, (Byte)153, (Byte)177)},
                            {ForegroundProperty, System.Windows.Media.Colors.White},
                            {FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Regular},
                            {TypeProperty, GetTypeName(BadgeType.TableView)}
                        },
                        ResourceData = "BadgeTableViewTemplateData"
                    },
                };
            }
        }

	    /// <summary>
	    /// GetTypeName puts the BadgeType value into the placeholder.
	    /// </summary>
	    private const string BadgeTypeFormat = "Badge{0}";
		#region Overrides

		/// <inheritdoc />
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <inheritdoc />
		protected override void WriteValues(global::Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
		{
			// Type
			writer.WriteString(TypeProperty, this._type);

			// Type is written first, then the Button values.
			base.WriteValues(writer);
		}

		/// <inheritdoc />
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			// Only four-letter names are compared with TypeProperty; every other property,
			// including Button's, goes to the base implementation.
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TypeProperty)
						return this.Type;
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <inheritdoc />
		protected override void SetValue(DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 4:
					if (prop == TypeProperty)
					{
						// Casting a non-string value throws InvalidCastException; null passes the
						// cast and reaches the setter's validation.
						this.Type = (string)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

        /// <inheritdoc />
		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			// Same background as the number and exclamation-mark entries of ElementList.
			return System.Windows.Media.Color.FromArgb((Byte)255, (Byte)218, (Byte)0, (Byte)10);
		}
		/// <inheritdoc />
		protected override double GetDefaultFontSize()
		{
			// 16 matches the big variants; the small ones set 11 explicitly through ElementList.
			return 16;
		}
		/// <inheritdoc />
		protected override FontStyle GetDefaultFontStyle()
		{
			return FontStyle.Regular;
		}
		/// <inheritdoc />
		protected override System.Windows.Media.Color GetDefaultForeground()
		{
			return System.Windows.Media.Colors.White;
		}

		#endregion // Overrides

		#region DataMember initialization
		private void Initialize()
		{
			// Type
			this.Type = GetTypeName(BadgeType.BigNumber);
		}
		#endregion // DataMember initialization

		#region Members

		#region Type

		/// <summary>
		/// Identifies the <see cref="Type"/> <see cref="DataMember"/>.
		/// </summary>
		public static readonly DataProperty TypeProperty;

		private string _type;
		/// <summary>
		/// The data type name of the badge variant.
		/// </summary>
		public string Type
		{
			get { return this._type; }
			set
			{
				// Only a changed value is validated and stored, so reassigning the current type
				// does nothing.
				if (this._type != value)
				{
					// Validation runs before the store, so if this call throws, _type keeps its
					// old value.
					DataObjectImpl.ValidateStringValue(value, "Type");

					// Assign new value
					DataObjectImpl.SetValue(this, TypeProperty, value, null, ref this._type);
				}
			}
		}

		#endregion // Type

		#endregion // Members
	}

	/// <summary>
	/// Contains the data type instance for the <see cref="BadgeType"/> enum.
	/// </summary>
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class BadgeTypeDataType
	{
		/// <summary>
		/// The data type instance for the <see cref="BadgeType"/> enumeration type.
		/// </summary>
		public static readonly DataEnumType Instance =
			new DataEnumType(typeof(BadgeType).Namespace, "BadgeType", typeof(BadgeType), (t) => BadgeType.BigNumber, false)
		{
			Values = 
			{
				new DataEnumValue("BigNumber", (Int32)BadgeType.BigNumber),
				new DataEnumValue("BigExclamationMark", (Int32)BadgeType.BigExclamationMark),
				new DataEnumValue("SmallNumber", (Int32)BadgeType.SmallNumber),
				new DataEnumValue("SmallExclamationMark", (Int32)BadgeType.SmallExclamationMark),
				new DataEnumValue("TableView", (Int32)BadgeType.TableView)
			}
		};
	}
}

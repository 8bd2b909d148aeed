using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using System.ComponentModel;
using System.Windows.Media;
using System.Windows;

namespace Infragistics.Prototypes.IOS.Model
{
	// Auto-generated model code
	/// <summary>
	/// Represents a Navigation Button control.
	/// </summary>
	/// <remarks>
	/// The <see cref="Button.Text"/> property can be set to change the button label.
	/// </remarks>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class NavigationButton : Infragistics.Prototypes.Model.Views.Controls.Button
	{
		#region Data

		
		/// <summary>
		/// Defines the <see cref="DataType"/> object which exposes metadata to the <see cref="Infragistics.Models.Data.DataObject" /> system.
		/// </summary>
		
		public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Direction"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty DirectionProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="Prototypes.IOS.Model.GradientType"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty GradientTypeProperty;

		/// <summary>
		/// Defines the <see cref="DataProperty"/> used to store the value of the <see cref="HeightForIphoneLandscape"/> property.
		/// </summary>
		public static readonly Infragistics.Models.Data.DataProperty HeightForIphoneLandscapeProperty;
		private NavigationButtonDirection _direction;
		private GradientType _gradientType;
		private bool _heightForIphoneLandscape;
		#endregion //Data					

		#region Model
		/// <summary> 
		/// Loads the default values for the control.
		/// </summary>
		/// <param name="dataObject">The DataObject containing the properties to be loaded.</param>
		public static void LoadDefault(Infragistics.Models.Data.DataObject dataObject)
		{
			var navigationButton = (NavigationButton)dataObject;
			navigationButton.Text = "Back";
			navigationButton.FontFamily = ThemeDefaultValues.FontFamily;
		}
		
		/// <summary> 
		/// Gets the default value for FontSize.
		/// </summary>
		/// <returns>The default value.</returns>
		protected override double GetDefaultFontSize()
		{
			return 12;
		}
		
		/// <summary> 
		/// Gets the default value for Foreground.
		/// </summary>
		/// <returns>The default value.</returns>
		protected override Color GetDefaultForeground()
		{
			return Colors.White;
		}
		
		/// <summary> 
		/// Gets the default value for BorderColor.
		/// </summary>
		/// <returns>The default value.</returns>
		protected override Color GetDefaultBorderColor()
		{
			return ((Color)Color.FromArgb(255,86,94,104));
		}
		
		/// <summary> 
		/// Gets the default value for Background.
		/// </summary>
		/// <returns>The default value.</returns>
		protected override Color GetDefaultBackground()
		{
			return ((Color)Color.FromArgb(255,66,98,142));
		}

		/// <summary>
		/// Static constructor used to initialize the
		/// <see cref="DataType"/> exposed by this object and
		/// to register metadata used by the runtime.
		/// </summary>
		static NavigationButton()
		{
			DataTypeInstance = new Infragistics.Models.Data.DataType(
				"Infragistics.Prototypes.IOS.Model", 
				"NavigationButton",
				Infragistics.Models.Data.DataTypeKind.CompositeType, 
				typeof(Infragistics.Prototypes.IOS.Model.NavigationButton), 
				typeof(Infragistics.Prototypes.Model.Views.Controls.Button),
				null, 
				t => new NavigationButton(),
				LoadTypeMembers, 
				null);

			DirectionProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"Direction",
				NavigationButtonDirectionDataType.Instance,
				NavigationButtonDirection.Left,
				Infragistics.Models.Data.DataPropertyFlags.None);

			GradientTypeProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"GradientType",
				Infragistics.Prototypes.IOS.Model.GradientTypeDataType.Instance,
				Infragistics.Prototypes.IOS.Model.GradientType.Smooth,
				Infragistics.Models.Data.DataPropertyFlags.None);
			// Add meta data
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(GradientTypeProperty, 1);
			var propertyMetadata1 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			propertyMetadata1.Description= SR.Gradient;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(GradientTypeProperty, propertyMetadata1);

			HeightForIphoneLandscapeProperty = Infragistics.Models.Data.DataProperty.Create(
				DataTypeInstance,
				"HeightForIphoneLandscape",
				typeof(System.Boolean),
				false,
				Infragistics.Models.Data.DataPropertyFlags.None);
			// Add meta data
			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(HeightForIphoneLandscapeProperty, 1);
			var propertyMetadata2 = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
			propertyMetadata2.SetOperationDisplaysInTimeline= false;
			Infragistics.Models.Data.DataObjectImpl.AddMetadata(HeightForIphoneLandscapeProperty, propertyMetadata2);

			// model designer metadata

			Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue controlTheme3 = new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue();
			controlTheme3.Property = Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty;
			controlTheme3.Value= "NavigationButtonBackground";
			Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata controlMetadata4 = new Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata();
			controlMetadata4.Width= 62;
			controlMetadata4.Height= double.NaN;
			controlMetadata4.Index= 5;
			controlMetadata4.MinWidth= 40;
			controlMetadata4.ResizeDirection= Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
			controlMetadata4.Category= Infragistics.Prototypes.Model.Views.Design.ControlCategory.Navigation;
			controlMetadata4.DefaultEvent= Infragistics.Prototypes.Model.Views.Control.ClickEvent;
			controlMetadata4.ControlName= SR.NavigationButton;
			controlMetadata4.ImageResource= "IOSNavigationButtonImage";
			controlMetadata4.TextProperty= Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
			controlMetadata4.LoadDefault= LoadDefault;
			var searchTerms5 = controlMetadata4.SearchTerms;
			searchTerms5.Capacity = 1;
			searchTerms5.Add("Command");
			var propertyValues6 = controlMetadata4.PropertyValues;
			propertyValues6.Capacity = 1;
			propertyValues6.Add(controlTheme3);

			Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata4);

		}

		/// <summary>
		/// Constructor that initializes the <see cref="NavigationButton"/> class.
		/// </summary>
		public NavigationButton()
		{
			this.Initialize();
		}

				/// <summary>
		/// Initializes the <see cref="DataProperty"/> and <see cref="DataMember"/>
		/// collections for this <see cref="DataType"/>.
		/// </summary>
		/// <remarks>
		/// This method is called by the runtime when the <see cref="DataTypeInstance"/> is initialized.
		/// </remarks>
		private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
		{
			collection.Capacity = 3;

			collection.Add(DirectionProperty);

			collection.Add(GradientTypeProperty);

			collection.Add(HeightForIphoneLandscapeProperty);
		}

		/// <summary>
		/// Returns the <see cref="DataType"/> instance that can be used to get notifications 
		/// and inspect metadata for the properties of a <see cref="NavigationButton"/> object.
		/// </summary>
		/// <returns>The <b>DataType</b> instance for the <b>NavigationButton</b>.</returns>
		public override Infragistics.Models.Data.DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Writes all properties of this <see cref="DataObject"/>.
		/// </summary>
		/// <param name="writer">The writer used to serialize the properties.</param>
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(DirectionProperty, _direction);
			writer.WriteEnum(GradientTypeProperty, _gradientType, GradientTypeDataType.Instance.Flags);
			writer.WriteBool(HeightForIphoneLandscapeProperty, _heightForIphoneLandscape);
			base.WriteValues(writer);
		}
		#endregion //Model		

		#region Base Class Overrides

		/// <summary>
		/// Gets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to retrieve the value.</param>
		/// <param name="createDefaultInstance">True to create an instance of the value if it does not exist; otherwise false.</param>
		/// <returns>The value of the property.</returns>
		protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
		{
			switch (prop.Name.Length)
			{
				case 9: //Direction
					if ((object)prop == (object)DirectionProperty)
					{
						return Direction;
					}
					break;
				case 12: //GradientType
					if ((object)prop == (object)GradientTypeProperty)
					{
						return GradientType;
					}
					break;
				case 24: //HeightForIphoneLandscape
					if ((object)prop == (object)HeightForIphoneLandscapeProperty)
					{
						return HeightForIphoneLandscape;
					}
					break;
			}

			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Sets the value of the specified property.
		/// </summary>
		/// <param name="prop">The property for which to set the value.</param>
		/// <param name="value">The value to assign.</param>
		protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
		{
			switch (prop.Name.Length)
			{
				case 9: //Direction
					if ((object)prop == (object)DirectionProperty)
					{
						Direction = (NavigationButtonDirection)value;
						return;
					}
					break;
				case 12: //GradientType
					if ((object)prop == (object)GradientTypeProperty)
					{
						GradientType = (GradientType)value;
						return;
					}
					break;
				case 24: //HeightForIphoneLandscape
					if ((object)prop == (object)HeightForIphoneLandscapeProperty)
					{
						HeightForIphoneLandscape = (bool)value;
						return;
					}
					break;
			}

			base.SetValue(prop, value);
		}

        #endregion //Base Class Overrides

		/// <summary>
		/// Assigns the initial values of the navigation button properties.
		/// </summary>
		private void Initialize()
		{
			Direction = NavigationButtonDirection.Left;
			this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
		}

		/// <summary>
		/// Gets or sets the value of the <see cref="Direction"/> property.
		/// </summary>
		/// <value>The <see cref="NavigationButtonDirection"/> value of the <see cref="Direction"/> property.</value>
		public NavigationButtonDirection Direction
		{
		    get
		    {
				return _direction;
			}
			set
			{
				if (_direction != value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetValue<NavigationButtonDirection>(this, DirectionProperty, value, null, ref _direction);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="GradientType"/> property.
		/// </summary>
		/// <value>The <see cref="GradientType"/> value of the <see cref="GradientType"/> property.</value>
		public GradientType GradientType
		{
		    get
		    {
				return _gradientType;
			}
			set
			{
				if (_gradientType != value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetValue<GradientType>(this, GradientTypeProperty, value, null, ref _gradientType);
	            }
			}
		}
		
		/// <summary>
		/// Gets or sets the value of the <see cref="HeightForIphoneLandscape"/> property.
		/// </summary>
		/// <value>The <see cref="System.Boolean"/> value of the <see cref="HeightForIphoneLandscape"/> property.</value>
		public bool HeightForIphoneLandscape
		{
		    get
		    {
				return _heightForIphoneLandscape;
			}
			set
			{
				if (_heightForIphoneLandscape != value)
				{
				    Infragistics.Models.Data.DataObjectImpl.SetValue<bool>(this, HeightForIphoneLandscapeProperty, value, null, ref _heightForIphoneLandscape);
	            }
			}
		}
	}
}

using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
	/// <summary>
	/// Represents the binary data format of the <see cref="Prototypes.IOS.Model.Slider"/> class.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Slider : Prototypes.Model.Views.Controls.Slider
	{
		#pragma warning disable 169

		#region DataType Definitions

		/// <summary>
		/// Gets the data type instance for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Model", 
			nameof(Slider),
			DataTypeKind.DataObject, 
			typeof(Slider),
			typeof(Prototypes.Model.Views.Controls.Slider),
			null,
			(t) => new Slider(),
			LoadTypeMembers);
		
		/// <summary>
		/// Gets the data member instance for the <see cref="DecreaseBackground"/> property.
		/// </summary>
		public static readonly DataProperty DecreaseBackgroundProperty = DataProperty.Create<Slider, Color>(
			DataTypeInstance,
			nameof(DecreaseBackground),
			ColorDataType.Instance,
			GetDefaultDecreaseBackgroundFor,
			DataPropertyFlags.None);
		
		/// <summary>
		/// Gets the data member instance for the <see cref="IncreaseBackground"/> property.
		/// </summary>
		public static readonly DataProperty IncreaseBackgroundProperty = DataProperty.Create<Slider, Color>(
			DataTypeInstance,
			nameof(IncreaseBackground),
			ColorDataType.Instance,
			GetDefaultIncreaseBackgroundFor,
			DataPropertyFlags.None);
		
		static Slider()
		{
			const int metadataCapacity = 1;

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, metadataCapacity);
			ControlDesignMetadata metadata = new ControlDesignMetadata
			{
				Width = 120,
				Height = double.NaN,
				MinWidth = 22,
				Index = 1,
				Category = ControlCategory.DataPresentation,
				ResizeDirection = ResizeDirections.Horizontal
			};
			metadata.SearchTerms.Capacity = 2;
			metadata.SearchTerms.Add("Range");
			metadata.SearchTerms.Add("Bar");
			metadata.ControlName = SR.Slider;
			metadata.ImageResource = "IOSSliderImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
			
			DataObjectImpl.SetMetadataCapacity(DecreaseBackgroundProperty, metadataCapacity);
			DataObjectImpl.AddMetadata(DecreaseBackgroundProperty, new PropertyDesignMetadata { Description = SR.LeftTrackBackground });
			
			DataObjectImpl.SetMetadataCapacity(IncreaseBackgroundProperty, metadataCapacity);
			DataObjectImpl.AddMetadata(IncreaseBackgroundProperty, new PropertyDesignMetadata { Description = SR.RightTrackBackground });
		}
		#endregion //DataType Definitions

		#region Methods

		///<summary>
		///Initializes a new instance of the <see cref="Prototypes.IOS.Model.Slider"/> class.
		///</summary>
		public Slider()
		{
			Initialize();
		}
		
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated via auto-generation process and verified by unit-tests.")]
		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(DecreaseBackgroundProperty);
			collection.Add(IncreaseBackgroundProperty);
		}
		
		#pragma warning restore 169

		/// <summary>
		/// Gets the associated DataType instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		
		/// <summary>
		/// Performs data serialization on child properties of the current class instance.
		/// </summary>
		/// <param name="writer">Target serialization writer instance.</param>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Validated via auto-generation process and verified by unit-tests.")]
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated via auto-generation process and verified by unit-tests.")]
		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(DecreaseBackgroundProperty, _decreaseBackground);
			writer.WriteObject(IncreaseBackgroundProperty, _increaseBackground);
			base.WriteValues(writer);
		}

		/// <summary>
		/// Gets the value currently assigned to the specified property.
		/// </summary>
		/// <param name="prop">Property instance.</param>
		/// <param name="createDefaultInstance">Optional. True to generate any complex default property instances so that the default
		/// values can be modified. Care must be taken when using this value to avoid creating an unnecessary number of empty
		/// complex property instances.</param>
		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop.Name.Length == 18)
			{
				if (prop == DecreaseBackgroundProperty)
					return this.DecreaseBackground;
				if (prop == IncreaseBackgroundProperty)
					return this.IncreaseBackground;
			}
			return base.GetValue(prop, createDefaultInstance);
		}

		/// <summary>
		/// Assigns the value to the specified property.
		/// </summary>
		/// <param name="prop">Property instance.</param>
		/// <param name="value">New property value,</param>
		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop.Name.Length == 18)
			{
				if (prop == DecreaseBackgroundProperty)
				{
					this.DecreaseBackground = (Color)value;
					return;
				}
				if (prop == IncreaseBackgroundProperty)
				{
					this.IncreaseBackground = (Color)value;
					return;
				}
			}
			base.SetValue(prop, value);
		}
		
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated via auto-generation process and verified by unit-tests.")]
		private static Color GetDefaultDecreaseBackgroundFor(Slider obj)
		{
			return obj.GetDefaultDecreaseBackground();
		}
		
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Validated via auto-generation process and verified by unit-tests.")]
		private static Color GetDefaultIncreaseBackgroundFor(Slider obj)
		{
			return obj.GetDefaultIncreaseBackground();
		}
		
		/// <summary>
		/// Gets the default <see cref="ThumbBackground"/> property value.
		/// </summary>
		protected override Color GetDefaultThumbBackground() { return Color.FromArgb(255, 249, 249, 249); }

		/// <summary>
		/// Gets the default <see cref="DecreaseBackground"/> property value.
		/// </summary>
		protected virtual Color GetDefaultDecreaseBackground() { return Color.FromArgb(255, 88, 151, 237); }

		/// <summary>
		/// Gets the default <see cref="IncreaseBackground"/> property value.
		/// </summary>
		protected virtual Color GetDefaultIncreaseBackground() { return Color.FromArgb(255, 255, 255, 255); }

		/// <summary>
		/// Initializes the current instance of the <see cref="Prototypes.IOS.Model.Slider"/> class.
		/// </summary>
		private void Initialize()
		{
			DecreaseBackground = GetDefaultDecreaseBackground();
			IncreaseBackground = GetDefaultIncreaseBackground();
		}

		#endregion //Methods

		#region Properties

		/// <summary>
		/// Gets or sets the decrease background.
		/// </summary>
		public Color DecreaseBackground
		{
			get
			{
				return _decreaseBackground;
			}
			set
			{
				if (_decreaseBackground != value)
				{
					DataObjectImpl.SetValue(this, DecreaseBackgroundProperty, value, null, ref _decreaseBackground);
				}
			}
		}
		private Color _decreaseBackground;

		/// <summary>
		/// Gets or sets the increase background.
		/// </summary>
		public Color IncreaseBackground
		{
			get
			{
				return _increaseBackground;
			}
			set
			{
				if (_increaseBackground != value)
				{
					DataObjectImpl.SetValue(this, IncreaseBackgroundProperty, value, null, ref _increaseBackground);
				}
			}
		}
		private Color _increaseBackground;
		#endregion //Properties
	}
}

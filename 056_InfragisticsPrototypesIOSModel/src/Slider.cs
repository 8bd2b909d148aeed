using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Interactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;
using Primitives = Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Slider : Infragistics.Prototypes.Model.Views.Controls.Slider
	{
		/// <summary>
		/// The data type of the Slider.
		/// </summary>
		public static readonly DataType DataTypeInstance;

		public static readonly DataProperty DecreaseBackgroundProperty;
		public static readonly DataProperty IncreaseBackgroundProperty;

		private Primitives.Color _decreaseBackground;
		private Primitives.Color _increaseBackground;

		static Slider()
		{
			DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Slider", DataTypeKind.CompositeType, typeof(Slider), typeof(Infragistics.Prototypes.Model.Views.Controls.Slider), null, type => new Slider(), LoadTypeMembers, null);
			DecreaseBackgroundProperty = DataProperty.Create<Slider, Primitives.Color>(DataTypeInstance, "DecreaseBackground", Primitives.ColorDataType.Instance, obj => GetDefaultDecreaseBackgroundFor(obj), DataPropertyFlags.None);
			IncreaseBackgroundProperty = DataProperty.Create<Slider, Primitives.Color>(DataTypeInstance, "IncreaseBackground", Primitives.ColorDataType.Instance, obj => GetDefaultIncreaseBackgroundFor(obj), DataPropertyFlags.None);

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
			var metadata = new ControlDesignMetadata();
			metadata.Width = 120;
			metadata.Height = double.NaN;
			metadata.MinWidth = 22;
			metadata.Index = 1;
			metadata.Category = ControlCategory.Controls;
			metadata.ResizeDirection = ResizeDirections.Horizontal;
			DataCollection<string> searchTerms = metadata.SearchTerms;
			searchTerms.Capacity = 2;
			searchTerms.Add("Range");
			searchTerms.Add("Bar");
			metadata.ControlName = SR.Slider;
			metadata.ImageResource = "IOSSliderImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

			DataObjectImpl.SetMetadataCapacity(DecreaseBackgroundProperty, 1);
			var decreaseMetadata = new PropertyDesignMetadata();
			decreaseMetadata.Description = SR.LeftTrackBackground;
			DataObjectImpl.AddMetadata(DecreaseBackgroundProperty, decreaseMetadata);

			DataObjectImpl.SetMetadataCapacity(IncreaseBackgroundProperty, 1);
			var increaseMetadata = new PropertyDesignMetadata();
			increaseMetadata.Description = SR.RightTrackBackground;
			DataObjectImpl.AddMetadata(IncreaseBackgroundProperty, increaseMetadata);
		}

		/// <summary>
		/// Creates a new Slider instance.
		/// </summary>
		public Slider()
		{
			this.Initialize();
		}

		/// <summary>
		/// Gets or sets the background of the track part before the thumb.
		/// </summary>
		public Primitives.Color DecreaseBackground
		{
			get { return _decreaseBackground; }
			set
			{
				if (_decreaseBackground != value)
					DataObjectImpl.SetValue(this, DecreaseBackgroundProperty, value, null, ref _decreaseBackground);
			}
		}

		/// <summary>
		/// Gets or sets the background of the track part after the thumb.
		/// </summary>
		public Primitives.Color IncreaseBackground
		{
			get { return _increaseBackground; }
			set
			{
				if (_increaseBackground != value)
					DataObjectImpl.SetValue(this, IncreaseBackgroundProperty, value, null, ref _increaseBackground);
			}
		}

		private void Initialize()
		{
			this.DecreaseBackground = this.GetDefaultDecreaseBackground();
			this.IncreaseBackground = this.GetDefaultIncreaseBackground();
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 2;
			collection.Add(DecreaseBackgroundProperty);
			collection.Add(IncreaseBackgroundProperty);
		}

		private static Primitives.Color GetDefaultDecreaseBackgroundFor(Slider obj)
		{
			return obj.GetDefaultDecreaseBackground();
		}

		private static Primitives.Color GetDefaultIncreaseBackgroundFor(Slider obj)
		{
			return obj.GetDefaultIncreaseBackground();
		}

		/// <summary>
		/// Gets the data type of this instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		protected override void WriteValues(IDataPropertyWriter writer)
		{
			writer.WriteObject(DecreaseBackgroundProperty, _decreaseBackground);
			writer.WriteObject(IncreaseBackgroundProperty, _increaseBackground);
			base.WriteValues(writer);
		}

		protected override object GetValue(DataProperty prop, bool createDefaultInstance)
		{
			if (prop == DecreaseBackgroundProperty)
				return this.DecreaseBackground;

			if (prop == IncreaseBackgroundProperty)
				return this.IncreaseBackground;

			return base.GetValue(prop, createDefaultInstance);
		}

		protected override void SetValue(DataProperty prop, object value)
		{
			if (prop == DecreaseBackgroundProperty)
			{
				this.DecreaseBackground = (Primitives.Color)value;
				return;
			}

			if (prop == IncreaseBackgroundProperty)
			{
				this.IncreaseBackground = (Primitives.Color)value;
				return;
			}

			base.SetValue(prop, value);
		}

		/// <summary>
		/// Gets the default thumb background.
		/// </summary>
		/// <returns></returns>
		protected override Primitives.Color GetDefaultThumbBackground()
		{
			return Primitives.Color.FromArgb(255, 249, 249, 249);
		}
		

		/// <summary>
		/// Returns the default background for DecreaseBackground.
		/// </summary>
		/// <returns>The default value for DecreaseBackground property else - null.</returns>
		protected virtual Primitives.Color GetDefaultDecreaseBackground()
		{
			return Primitives.Color.FromArgb(255, 88, 151, 237);

		}

		/// <summary>
		/// Returns the default background for IncreaseBackground.
		/// </summary>
		/// <returns>The default value for IncreaseBackground property else - null.</returns>
		protected virtual Primitives.Color GetDefaultIncreaseBackground()
		{
			return Primitives.Color.FromArgb(255, 255, 255, 255);

		}

	}
}

using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	/// <summary>
	/// Represents the binary data format of the <see cref="IOS7.Slider"/> class.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Slider : Prototypes.IOS.Model.Slider
	{
		#region DataType Definitions

		/// <summary>
		/// Gets the data type instance for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Model.IOS7",
			nameof(Slider),
			DataTypeKind.DataObject,
			typeof(Slider),
			typeof(Prototypes.IOS.Model.Slider),
			null,
			(t) => new Slider(), null);
		
		static Slider()
		{
			const int metadataCapacity = 1;

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, metadataCapacity);
			ControlDesignMetadata metadata = new ControlDesignMetadata
			{
				Width = 120,
				Height = double.NaN,
				MinWidth = 28,
				Index = 1,
				Category = ControlCategory.DataPresentation,
				ResizeDirection = ResizeDirections.Horizontal
			};
			metadata.SearchTerms.Capacity = 2;
			metadata.SearchTerms.Add("Range");
			metadata.SearchTerms.Add("Bar");
			metadata.ControlName = SR.Slider;
			metadata.ImageResource = "IOS7SliderImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
		}
		#endregion //DataType Definitions

		#region Methods

		///<summary>
		///Initializes a new instance of the <see cref="IOS7.Slider"/> class.
		///</summary>
		public Slider()
		{
		}

		/// <summary>
		/// Gets the associated DataType instance.
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Gets the default <see cref="ThumbBackground"/> property value.
		/// </summary>
		protected override Color GetDefaultThumbBackground() { return Colors.White; }

		/// <summary>
		/// Gets the default <see cref="DecreaseBackground"/> property value.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Additional parameter validated in base class.")]
		protected override Color GetDefaultDecreaseBackground() { return Color.FromArgb(255, 0, 122, 255); }

		/// <summary>
		/// Gets the default <see cref="IncreaseBackground"/> property value.
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Additional parameter validated in base class.")]
		protected override Color GetDefaultIncreaseBackground() { return Color.FromArgb(255, 182, 182, 182); }


		#endregion //Methods
	}
}

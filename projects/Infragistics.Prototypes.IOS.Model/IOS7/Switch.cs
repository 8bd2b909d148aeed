#pragma warning disable 1591

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using System;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Models.Data;
	using System.CodeDom.Compiler;
	using Infragistics.Models.Data.Serialization;
	using System.Windows.Media;
	using Infragistics.Prototypes.Model.Views.Design;
	using Infragistics.Prototypes.Model.Design;

	/// <summary>
	/// A switch in the iOS 7 style.
	/// </summary>
	[GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Switch : Infragistics.Prototypes.IOS.Model.Switch
	{
		

		
	#region Members

		/// <summary>
		/// Represents the unique object that defines the definition of objects of the <see cref="Switch"/> type.
		/// </summary>
		public static readonly DataType DataTypeInstance;
	#endregion Members

		#region GetDefault

		/// <summary>
		/// Gets the default value for OnBackground.
		/// </summary>
		protected override Color GetDefaultOnBackground()
		{
			return Color.FromArgb(255, 76, 217, 100);
		}

		#endregion GetDefault

		#region Static Constructor

		static Switch()
		{
			// DataType
			DataTypeInstance = new Infragistics.Models.Data.DataType(
				"Infragistics.Prototypes.IOS.Model.IOS7", // Namespace
				"Switch", // Name
				DataTypeKind.Object,
				typeof(Switch), // RepresentingType
				typeof(Infragistics.Prototypes.IOS.Model.Switch), // BaseType
				null, // GenericArgs
				t => new Switch(), // Activator
				null, // LoadMembers
				null); // Serializer

			DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

			ControlDesignMetadata metadata15 = new ControlDesignMetadata();
				metadata15.Width = 50d;
				metadata15.Height = 30d;
				metadata15.ResizeDirection = ResizeDirections.None;
				metadata15.Index = 6;
				metadata15.Category = ControlCategory.Common;
				DataCollection<string> collection21 = metadata15.SearchTerms;
				collection21.Capacity = 1;
				collection21.Add("Radio");
				metadata15.DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent;
					metadata15.ImageResource = "IOS7SwitchImage";
			DataObjectImpl.AddMetadata(DataTypeInstance, metadata15);
		}


		#endregion Static Constructor

		#region GetDataType

		/// <summary>
		/// Gets the type of this instance.
		/// </summary>
		/// <returns>The type of this instance.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}
		#endregion GetDataType
	}
}
#pragma warning restore

using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Validation;
using Infragistics.Protoypes.Core.IOS;
using MVM = Infragistics.Prototypes.Model;
using IOS = Infragistics.Prototypes.IOS.Model;
using MVC = Infragistics.Prototypes.Model.Views.Controls;
using MVP = Infragistics.Prototypes.Model.Views.Primitives;
using MVD = Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	// <summary>
	// Represents a Slider with a selection that slides between two end points.
	// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Slider : Infragistics.Prototypes.IOS.Model.Slider
	{
		/// <summary>
		/// The <see cref="DataType"/> instance for <see cref="Slider"/> objects.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Model.IOS7",
			"Slider",
			DataTypeKind.CompositeType,
			typeof(Slider),
			typeof(Infragistics.Prototypes.IOS.Model.Slider),
			null,
			t => new Slider(),
			null,
			null);
	
	
		#region Infos

	    #endregion // Infos

	    #region Instance Fields

	    #endregion // Instance Fields

	    #region Constructor

	    #endregion // Constructor
	    #region Properties

	    #endregion // Properties

	    #region Methods

	    #endregion // Methods

		#region DataObject Overrides

		/// <summary>
		/// Returns the <see cref="DataType"/> for the current object instance.
		/// </summary>
		/// <remarks>Instances of derived types should return their own type even when declared as a reference to a base type.</remarks>
		/// <returns>An instance of <see cref="DataType"/>.</returns>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		#endregion // DataObject Overrides
        static Slider()
        {
            

            #region Metadata
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            MVD.ControlDesignMetadata controlDesignMetadata0 = new MVD.ControlDesignMetadata();
            controlDesignMetadata0.Width = 120D;
            controlDesignMetadata0.Height = double.NaN;
            controlDesignMetadata0.MinWidth = 28;
            controlDesignMetadata0.Index = 1;
            controlDesignMetadata0.Category = MVD.ControlCategory.Action;
            controlDesignMetadata0.ResizeDirection = MVM.Design.ResizeDirections.Horizontal;
            DataCollection<string> controlDesignMetadata0_1 = controlDesignMetadata0.SearchTerms;
            controlDesignMetadata0_1.Capacity = 2;
            controlDesignMetadata0_1.Add("Range");
            controlDesignMetadata0_1.Add("Bar");
            controlDesignMetadata0.ControlName = SR.Slider;
            controlDesignMetadata0.ImageResource = "IOS7SliderImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata0);
            #endregion
        }

        protected override System.Windows.Media.Color GetDefaultThumbBackground()
        {
            return System.Windows.Media.Colors.White;
        }

        protected override System.Windows.Media.Color GetDefaultDecreaseBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
            //#007AFF
        }

        protected override System.Windows.Media.Color GetDefaultIncreaseBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)182, (byte)182, (byte)182);
            //#B6B6B6
        }
    }
}

using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Validation;
using Infragistics.Protoypes.Core.IOS;
using IOS = Infragistics.Prototypes.IOS.Model;
using MVM = Infragistics.Prototypes.Model;
using MVC = Infragistics.Prototypes.Model.Views.Controls;
using MVD = Infragistics.Prototypes.Model.Views.Design;
using MVP = Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	// <summary>
	// Represents a toggle switch control with an on and an off position.
	// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class Switch : Infragistics.Prototypes.IOS.Model.Switch
	{
		/// <summary>
		/// The <see cref="DataType"/> instance for <see cref="Switch"/> objects.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType(
			"Infragistics.Prototypes.IOS.Model.IOS7",
			"Switch",
			DataTypeKind.CompositeType,
			typeof(Switch),
			typeof(Infragistics.Prototypes.IOS.Model.Switch),
			null,
			t => new Switch(),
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
        static Switch()
        {
            

            #region Metadata
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            MVD.ControlDesignMetadata controlDesignMetadata0 = new MVD.ControlDesignMetadata();
            controlDesignMetadata0.Width = 50D;
            controlDesignMetadata0.Height = 30D;
            controlDesignMetadata0.ResizeDirection = MVM.Design.ResizeDirections.None;
            controlDesignMetadata0.Index = 6;
            controlDesignMetadata0.Category = MVD.ControlCategory.Form;
            DataCollection<string> controlDesignMetadata0_1 = controlDesignMetadata0.SearchTerms;
            controlDesignMetadata0_1.Capacity = 1;
            controlDesignMetadata0_1.Add("Radio");
            controlDesignMetadata0.DefaultEvent = MVM.Views.Control.ClickEvent;
            controlDesignMetadata0.ImageResource = "IOS7SwitchImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata0);
            #endregion
        }
        protected override MVP.Color GetDefaultOnBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)76, (byte)217, (byte)100);
        }
    }
}

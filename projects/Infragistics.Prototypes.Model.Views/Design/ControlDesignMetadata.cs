using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Design
{
	/// <summary>
    /// Declares a <see cref="DataObject"/> that represents metadata about a <see cref="ControlLibrary"/> <see cref="DesignMetadata">design-time metadata</see>.
	/// </summary>
	public partial class ControlDesignMetadata : Prototypes.Model.Design.DesignMetadata
	{
		/// <summary>
		/// Gets or sets the category of the control.
		/// </summary>
		public ControlCategory Category { get; set; }

		/// <summary>
		/// Gets or sets the index of the control.
		/// </summary>
		public int Index { get; set; }

		/// <summary>
		/// Whether the control can be placed on responsive (bootstrap) layouts.
		/// </summary>
		public bool SupportsResponsive { get; set; }

		/// <summary>
		/// Whether the control can be selected while its container is being edited.
		/// </summary>
		public bool IsSelectableAcrossEditMode { get; set; }

		/// <summary>
		/// Returns the definition of the type
		/// </summary>
		public override DataType GetDataType()
		{
			return DataTypeInstance;
		}

		/// <summary>
		/// Defines the <see cref="DataType"/> for the class.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Design", "ControlDesignMetadata", DataTypeKind.Class, 
			typeof(ControlDesignMetadata), typeof(Prototypes.Model.Design.DesignMetadata), null, t => new ControlDesignMetadata(), null, null);
	}
}

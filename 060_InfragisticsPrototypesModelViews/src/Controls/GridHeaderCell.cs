using System;
using System.CodeDom.Compiler;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Bindings;

namespace Infragistics.Prototypes.Model.Views.Controls
{
	/// <summary>
	/// Method store that provides member evaluation, data read/write and events for the GridHeaderCell type.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public class GridHeaderCell : GridCell
	{
        #region Members

        /// <summary>
        /// Instance of <see cref="DataType"/> associated with the <see cref="GridHeaderCell"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "GridHeaderCell", DataTypeKind.Class, typeof(GridHeaderCell), typeof(GridCell), null, t => new GridHeaderCell(), null, null);



        #endregion // Members
        #region Methods

        static GridHeaderCell()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            DataObjectImpl.AddMetadata(DataTypeInstance, new DesignMetadata() { DisplayInToolbox = false, IsSelectable = false, IsCollapsable = false, ControlName = SR.GridHeaderCellControlName, IsSubSelectable = true });
        }

        /// <summary>
        /// Creates a new header cell.
        /// </summary>
        public GridHeaderCell()
        	: base()
        {
        	
        }
        /// <summary>
        /// Type information for this object.
        /// </summary>
        public override DataType GetDataType()
        {
            return GridHeaderCell.DataTypeInstance;
        }

        #endregion // Methods
    }
}

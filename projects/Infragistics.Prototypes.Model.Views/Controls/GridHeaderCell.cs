using Infragistics.Models.Injection;



using System.Windows;
using System.Windows.Controls;

using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class GridHeaderCell : GridCell
    {
        #region Members

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        #endregion // Members

        #region Constructors

        static GridHeaderCell()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "GridHeaderCell", Infragistics.Models.Data.DataTypeKind.Instance, typeof(GridHeaderCell), typeof(GridCell), null, t => new GridHeaderCell(), null, null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            Infragistics.Prototypes.Model.Design.DesignMetadata __designMetadata__ = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            __designMetadata__.DisplayInToolbox = false;
            __designMetadata__.IsSelectable = false;
            __designMetadata__.IsCollapsable = false;
            __designMetadata__.ControlName = SR.GridHeaderCellControlName;
            __designMetadata__.IsSubSelectable = true;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, __designMetadata__);
        }

        public GridHeaderCell()
            : base()
        {
        }
        #endregion // Constructors

        #region Methods

        // <summary>
        // Returns the data type intance for this object.
        // </summary>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion // Methods
    }
}

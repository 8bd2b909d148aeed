using System.CodeDom.Compiler;
using System.Windows.Media.Effects;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedToggleItem : Infragistics.Prototypes.IOS.Model.SegmentedToggleItem
    {
        #region Static

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        static SegmentedToggleItem()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedToggleItem",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(SegmentedToggleItem), typeof(Infragistics.Prototypes.IOS.Model.SegmentedToggleItem), null, (DataType t) => new SegmentedToggleItem(), null, null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            Infragistics.Prototypes.Model.Design.DesignMetadata metadata1 = new Infragistics.Prototypes.Model.Design.DesignMetadata();
            metadata1.DisplayInToolbox = false;
            metadata1.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.None;
            metadata1.IsMovable = false;
            metadata1.IsSelectable = false;
            metadata1.IsCollapsable = false;
            metadata1.TextProperty = ButtonBarItem.TextProperty;
            metadata1.IsSubSelectable = true;
            metadata1.CanDropInAnotherParentInElementsAndLayers = false;

            DataObjectImpl.AddMetadata(DataTypeInstance, metadata1);
        }
        #endregion Static

        #region Constructors
        public SegmentedToggleItem()
        {
            
        }
        #endregion //Constructors

        #region Methods

        #region Public
            #region GetDataType
            /// <summary>
            /// Gets the <see cref="DataType"/> of the current object.
            /// </summary>
            /// <returns>The <see cref="DataType"/> of the current object.</returns>
            public override Infragistics.Models.Data.DataType GetDataType()
            {
                return DataTypeInstance;
            }
            #endregion //GetDataType
        #endregion Public

        #region Internal

        #endregion Internal

        #region Protected
            #region PropertyGetters
            #endregion PropertyGetters
        #endregion Protected

        #region Private
        #endregion Private

        #endregion Methods
    }
}

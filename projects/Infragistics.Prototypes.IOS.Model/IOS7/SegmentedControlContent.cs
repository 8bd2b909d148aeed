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
    public class SegmentedControlContent : Infragistics.Prototypes.IOS.Model.SegmentedControlContent
    {
        #region Static

        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;

        static SegmentedControlContent()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "SegmentedControlContent",
                Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(SegmentedControlContent), typeof(Infragistics.Prototypes.IOS.Model.SegmentedControlContent), null, (DataType t) => new SegmentedControlContent(), null, null);

            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata1 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            metadata1.Width = 320D;
            metadata1.Height = 350D;
            metadata1.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal | Infragistics.Prototypes.Model.Design.ResizeDirections.Vertical;
            metadata1.DisplayInToolbox = false;
            metadata1.ControlName = SR.SegmentedTabsContent;
            metadata1.Fixed = true;

            DataObjectImpl.AddMetadata(DataTypeInstance, metadata1);
        }
        #endregion Static

        #region Constructors
        public SegmentedControlContent()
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

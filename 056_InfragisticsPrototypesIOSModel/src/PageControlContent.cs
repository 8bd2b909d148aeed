namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PageControlContent : ContainerList
    {
        #region Static

        /// <summary>
        /// Serves as a field for the <see cref="DataTypeInstance"/> property.
        /// </summary>
        #pragma warning disable 109
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "PageControlContent", DataTypeKind.Object, typeof(PageControlContent), typeof(ContainerList), null, t=>new PageControlContent(), null, null);
        #pragma warning restore 109

        /// <summary>
        /// Attaches the design metadata to the type.
        /// </summary>
        static PageControlContent()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ContainerDesignMetadata typeMetadata = new ContainerDesignMetadata();
            typeMetadata.Width = 320;
            typeMetadata.Height = 350;
            typeMetadata.ResizeDirection = ResizeDirections.All;
            typeMetadata.DisplayInToolbox = false;
            typeMetadata.HideEnableDisableAllIteractionsAction = true;
            typeMetadata.ControlName = SR.PageControlContent;
            DataObjectImpl.AddMetadata(DataTypeInstance, typeMetadata);
        }

        #endregion Static

        #region Instance

        /// <summary>
        /// Initializes a new instance of the <see cref="PageControlContent"/> class.
        /// </summary>
        public PageControlContent()
        {
        }
        /// <summary>
        /// Returns the data type associated with the current instance.
        /// </summary>
        /// <returns>The data type of the object.</returns>
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion Instance
    }
}

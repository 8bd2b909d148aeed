namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using System;

    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Design;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Toolbar : Infragistics.Prototypes.IOS.Model.Toolbar
    {
        #region Static

        /// <summary>
        /// Serves as a field for the <see cref="DataTypeInstance"/> property.
        /// </summary>
#pragma warning disable 109
        public static readonly new DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "Toolbar", DataTypeKind.Object, typeof(Toolbar), typeof(Infragistics.Prototypes.IOS.Model.Toolbar), null, t => new Toolbar(), null, null);
#pragma warning restore 109

        /// <summary>
        /// Attaches the design metadata to the type.
        /// </summary>
        static Toolbar()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ThemedControlDesignMetadata typeMetadata = new ThemedControlDesignMetadata();
            typeMetadata.Height = 45;
            typeMetadata.MinHeight = 20;
            typeMetadata.Width = 320;
            typeMetadata.Index = 2;
            typeMetadata.Category = ControlCategory.Bars;
            DataCollection<string> searchTerms = typeMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Section");
            searchTerms.Add("Toolbar");
            searchTerms.Add("Footer");
            typeMetadata.ControlName = SR.Toolbar;
            typeMetadata.ImageResource = "IOS7ToolbarImage";
            typeMetadata.HideEnableDisableAllIteractionsAction = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, typeMetadata);
        }

        protected override Color GetDefaultBackground()
        {
            return System.Windows.Media.Color.FromArgb(255, 246, 246, 247);
        }

        #endregion Static

        #region Instance

        /// <summary>
        /// Initializes a new instance of the <see cref="Toolbar"/> class.
        /// </summary>
        public Toolbar()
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

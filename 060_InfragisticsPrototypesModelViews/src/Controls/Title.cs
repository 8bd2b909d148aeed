namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Utilities;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Models.Data.Dynamic;
    
    /// <summary>
    /// A control displaying large, heading text, intended for the header of websites.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Title : Label
    {
        /// <summary>
        /// The description of the <see cref="Title"/> type.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "Title", DataTypeKind.Normal, typeof(Title), typeof(Label), null, t => new Title());
        
        static Title()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var md = new ControlDesignMetadata();
            md.Width = double.NaN;
            md.Height = double.NaN;
            md.Index = 10;
            md.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.CommonContent;
            md.LoadDefault = LoadDefault;
            md.RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected;

            md.HasHorizontalAutoSize = true;
            md.HasVerticalAutoSize = true;

            md.SearchTerms.Capacity = 4;
            md.SearchTerms.Add("Text");
            md.SearchTerms.Add("Header");
            md.SearchTerms.Add("Label");
            md.SearchTerms.Add("Words");

            md.PreserveHorizontalResizePointsWhenSmall = true;
            md.TextProperty = Label.TextProperty;
            md.HideEnableDisableAllIteractionsAction = true;
            md.AllowsUnderline = true;

            md.SupportsResponsive = true;

            DataObjectImpl.AddMetadata(DataTypeInstance, md);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Title"/> class.
        /// </summary>
        public Title()
        {
        }
        
        /// <summary>
        /// Gets the described type of the object.
        /// </summary>
        /// <returns>The described type of the object.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        
        public override bool HasDefaultText
        {
            get
            {
                return this.Text == SR.TitleDefaultText;
            }
        }
        
        protected override double GetDefaultFontSize()
        {
            return 34;
        }
        
        private static void LoadDefault(DataObject obj)
        {
            Title actual = (Title)obj;
            actual.Text = SR.TitleDefaultText;
        }
    }
}

#pragma warning disable 1591
#pragma warning disable 649
#pragma warning disable 1573

namespace Infragistics.Prototypes.IOS.Model
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class Label : Infragistics.Prototypes.Model.Views.Controls.Label
    {
        public override bool HasDefaultText 
        { 
            get { return base.Text == SR.LabelDefaultText; } 
        }

        private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
        {
            var instance = (Infragistics.Prototypes.IOS.Model.Label)obj;

            if (string.IsNullOrEmpty(instance.Text))
            {
                instance.Text = SR.LabelDefaultText;
                instance.FontFamily = ThemeDefaultValues.FontFamily;
                instance.FontSize = 16;
                instance.FontStyle = Prototypes.Model.Views.Controls.FontStyle.Regular;
                instance.Foreground = System.Windows.Media.Color.FromArgb(0xff, 0x3e, 0x45, 0x57); // label title color
            }
        }
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static Label()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Label", DataTypeKind.Concrete, typeof(Label), typeof(Infragistics.Prototypes.Model.Views.Controls.Label), null, t => new Label());
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = Double.NaN,
                Height = Double.NaN,
                Index = 4,
                Category = ControlCategory.Common,
                LoadDefault = Label.LoadDefault,
                RemoveWhenUnselected = Infragistics.Prototypes.Model.Views.Controls.Label.RemoveWhenUnselected,
                SearchTerms =
                {
                    (string)"Label",
                    (string)"Paragraph",
                    (string)"Content",
                    (string)"Words"
                },
                ControlName = SR.Label,
                HasHorizontalAutoSize = true,
                HasVerticalAutoSize = true
                ,
                TextProperty = Infragistics.Prototypes.Model.Views.Controls.Label.TextProperty, ImageResource = "IOSLabelImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of Label.
        /// </summary>
        public Label()
        {
        }
        #endregion // Constructor and Initialize
        
        #region MVVM Implementation
        #region GetDataType
        /// <summary>
        /// Gets the DataType for this instance.
        /// </summary>
        /// <returns>The DataType.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // GetDataType
        #endregion // MVVM Implementation

        #region Implementation
        #endregion // Implementation
    }
}

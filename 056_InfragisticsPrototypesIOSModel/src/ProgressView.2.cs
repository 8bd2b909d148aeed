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
    public class ProgressView : Infragistics.Prototypes.Model.Views.Controls.ProgressBar
    {
        static void LoadDefault(DataObject obj) 
        {
            var instance = (Infragistics.Prototypes.IOS.Model.ProgressView)obj;
            instance.Value = 50;
            instance.Foreground = System.Windows.Media.Color.FromArgb(0xff, 0xcc, 0xce, 0xce);
            instance.Background = System.Windows.Media.Color.FromArgb(0xff, 0x2c, 0x47, 0x74);
        }
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static ProgressView()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ProgressView", DataTypeKind.Concrete, typeof(ProgressView), typeof(Infragistics.Prototypes.Model.Views.Controls.ProgressBar), null, t => new ProgressView());
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 150,
                Height = 10,
                Index = 7,
                Category = ControlCategory.Indicators,
                ResizeDirection = ResizeDirections.Horizontal,
                SearchTerms =
                {
                    (string)"Indicator",
                    (string)"Range",
                    (string)"Bar"
                },
                LoadDefault = ProgressView.LoadDefault,
                ControlName = SR.ProgressView
                , ImageResource = "IOSProgressViewImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of ProgressView.
        /// </summary>
        public ProgressView()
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

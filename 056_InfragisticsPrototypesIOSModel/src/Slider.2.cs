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
    public class Slider : Infragistics.Prototypes.Model.Views.Controls.Slider
    {
         
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static Slider()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Slider", DataTypeKind.Concrete, typeof(Slider), typeof(Infragistics.Prototypes.Model.Views.Controls.Slider), null, t => new Slider());
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 100,
                Height = Double.NaN,
                Index = 4,
                Category = ControlCategory.Indicators,
                ResizeDirection = ResizeDirections.Horizontal,
                SearchTerms =
                {
                    (string)"Range",
                    (string)"Bar"
                },
                ControlName = SR.Slider
                , ImageResource = "IOSSliderImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of Slider.
        /// </summary>
        public Slider()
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

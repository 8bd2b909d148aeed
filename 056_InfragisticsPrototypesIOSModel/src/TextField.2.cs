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
    public class TextField : Infragistics.Prototypes.Model.Views.Controls.TextBox
    {
        private static void LoadDefault(Infragistics.Models.Data.DataObject obj)
        {
			var typedInstance = (Infragistics.Prototypes.IOS.Model.TextField)obj;
			typedInstance.FontFamily = ThemeDefaultValues.FontFamily; 
		}
         
        #region Statics
        /// <summary>
        /// Gets the type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance;
        
        /// <summary>
        /// Static constructor.
        /// </summary>
        static TextField()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "TextField", DataTypeKind.Concrete, typeof(TextField), typeof(Infragistics.Prototypes.Model.Views.Controls.TextBox), null, t => new TextField());
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 120,
                Height = Double.NaN,
                Index = 6,
                Category = ControlCategory.Common,
                ControlName = SR.TextField,
                ResizeDirection = ResizeDirections.Horizontal,
                LoadDefault = TextField.LoadDefault,
                SearchTerms =
                {
                    (string)"Text",
                    (string)"Input",
                    (string)"Field"
                }
                , ImageResource = "IOSTextFieldImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of TextField.
        /// </summary>
        public TextField()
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

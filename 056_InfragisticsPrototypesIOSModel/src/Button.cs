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
    public class Button : Infragistics.Prototypes.Model.Views.Controls.Button
    {
   		public static void LoadDefault(Infragistics.Models.Data.DataObject dataObject)
        {
			var typedInstance = (Infragistics.Prototypes.IOS.Model.Button)dataObject;
			typedInstance.Text = Infragistics.Prototypes.IOS.Model.SR.Button; 
			typedInstance.CornerRadius = new System.Windows.CornerRadius(15); 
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
        static Button()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "Button", DataTypeKind.Concrete, typeof(Button), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null, t => new Button());
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var typemd = new ControlDesignMetadata
            {
                Width = 80,
                Height = 35,
                Index = 1,
                Category = ControlCategory.Common,
                LoadDefault = Button.LoadDefault,
                SearchTerms =
                {
                    (string)"Command"
                },
                DefaultEvent = Infragistics.Prototypes.Model.Views.Control.ClickEvent,
                ControlName = SR.RoundedButton
                , ImageResource = "IOSButtonImage"};
            DataObjectImpl.AddMetadata(DataTypeInstance, typemd);
        }
        #endregion // Statics
        
        #region Constructor and Initialize
        /// <summary>
        /// Instantiates an instance of Button.
        /// </summary>
        public Button()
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

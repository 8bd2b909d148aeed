using System;
using System.CodeDom.Compiler;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;

namespace   Infragistics.Prototypes.Model.Views.Controls
{		
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public  class WebCamMock : MockBase
    {  
        public static readonly DataType DataTypeInstance;

        #region Define List

        public static MockElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new MockElementControlPickerDefinition[]
                   {
                       new MockElementControlPickerDefinition
                           {
                               Description = "WebCam",
                               Name = "WebCamMockControl"
                           },
                   };
            }
        }
        #endregion Define List

        public override MockElementControlPickerDefinition[] Definitions
        {
            get
            {
                return ElementList;
            }
        }

	    static WebCamMock()
        {
                                     
           DataTypeInstance = new DataType(
               				"Infragistics.Prototypes.Model.Views.Controls", 
				"WebCamMock", 
				DataTypeKind.Normal, 
				typeof(WebCamMock), 
				typeof(MockBase), 
				null, 
                t => new WebCamMock(), 
				null, 	
				null				
                );	
            
            DataTypeInstance.SetMetadataCapacity(1);
            
            var designMetadata = new ControlDesignMetadata();
			designMetadata.Width = 150.0;
			designMetadata.Height = 150.0;
			designMetadata.Index = 5;
			designMetadata.Category = ControlCategory.Mockups;
			
			var commandsList = designMetadata.SearchTerms;
			commandsList.Capacity = 3;
			commandsList.Add("Photo");
			commandsList.Add("WebCam");
			commandsList.Add("Cam");
			
			designMetadata.ControlName = "WebCam";
			
			designMetadata.ResizeDirection = ResizeDirections.Topleft | ResizeDirections.Topright | ResizeDirections.BottomRight | ResizeDirections.BottomLeft;
			designMetadata.ResizeKeepsProportions = false;
			
			designMetadata.LoadDefault = LoadDefault;
			
			
			DataTypeInstance.AddMetadata(designMetadata);
         }
         
		public WebCamMock()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}

using System;
using System.CodeDom.Compiler;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;

namespace   Infragistics.Prototypes.Model.Views.Controls
{		
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public  class VideoPlayerMock : MockBase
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
                               Description = "VideoPlayer",
                               Name = "VideoPlayerMockControl"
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

	    static VideoPlayerMock()
        {
                                     
           DataTypeInstance = new DataType(
               				"Infragistics.Prototypes.Model.Views.Controls", 
				"VideoPlayerMock", 
				DataTypeKind.Normal, 
				typeof(VideoPlayerMock), 
				typeof(MockBase), 
				null, 
                t => new VideoPlayerMock(), 
				null, 	
				null				
                );	
            
            DataTypeInstance.SetMetadataCapacity(1);
            
            var designMetadata = new ControlDesignMetadata();
			designMetadata.Width = 200.0;
			designMetadata.Height = 150.0;
			designMetadata.Index = 6;
			designMetadata.Category = ControlCategory.Mockups;
			
			var commandsList = designMetadata.SearchTerms;
			commandsList.Capacity = 3;
			commandsList.Add("Video");
			commandsList.Add("Player");
			commandsList.Add("Media");
			
			designMetadata.ControlName = "Video Player";
			
			designMetadata.LoadDefault = LoadDefault;
			
			
			DataTypeInstance.AddMetadata(designMetadata);
         }
         
		public VideoPlayerMock()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}

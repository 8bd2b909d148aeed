using System;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Resources;
using Infragistics.Prototypes.Model.Views.Interfaces;
using Infragistics.Prototypes.Model.Views.Styles;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Actions;
using Infragistics.Prototypes.Model.Views.Events;
using Infragistics.Prototypes.Model.Views.Properties;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Injection.Types;
using Infragistics.Models.Data.Injection.Composers;
using Infragistics.Models.Data.Injection.Pipelines;
using Infragistics.Models.Data.Injection.Projections;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class WebCamMock : MockBase
    {

        #region Type Declarations

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataType"/> instance for the <see cref="WebCamMock"/> type.
        /// </summary>
        public new static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "WebCamMock", Infragistics.Models.Data.DataTypeKind.Custom, typeof(WebCamMock), typeof(MockBase), null, t => new WebCamMock(), null, null);
        #endregion // Type Declarations

        #region Constructors

        static WebCamMock()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var controlDesignMetadata = new ControlDesignMetadata();
            controlDesignMetadata.Width = 150;
            controlDesignMetadata.Height = 150;
            controlDesignMetadata.Index = 5;
            controlDesignMetadata.Category = ControlCategory.Mockups;
            var SearchTermsValue_controlDesignMetadata = controlDesignMetadata.SearchTerms;
            SearchTermsValue_controlDesignMetadata.Capacity = 3;
            SearchTermsValue_controlDesignMetadata.Add("Photo");
            SearchTermsValue_controlDesignMetadata.Add("WebCam");
            SearchTermsValue_controlDesignMetadata.Add("Cam");
            controlDesignMetadata.ControlName = "WebCam";
            controlDesignMetadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal | Infragistics.Prototypes.Model.Design.ResizeDirections.Vertical | Infragistics.Prototypes.Model.Design.ResizeDirections.Diagonal;
            controlDesignMetadata.ResizeKeepsProportions = false;
            controlDesignMetadata.HideEnableDisableAllIteractionsAction = true;
            controlDesignMetadata.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WebCamMock"/> class.
        /// </summary>
        public WebCamMock()
            : base()
        {
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets the mock element definitions for this control.
        /// </summary>
        public static MockElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new MockElementControlPickerDefinition[]
                {
                    new MockElementControlPickerDefinition()
                    {
                        Description = "WebCam",
                        Name = "WebCamMockControl",
                    },
                };
            }
        }

        /// <summary>
        /// Gets the associated mock definitions.
        /// </summary>
        public override MockElementControlPickerDefinition[] Definitions
        {
            get
            {
                return ElementList;
            }
        }

        #endregion // Properties

        #region Methods

        #region Public Methods

        /// <inheritdoc />
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // Public Methods

        #endregion // Methods
    }
}

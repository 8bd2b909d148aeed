using System;
using System.Collections.Generic;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using System.ComponentModel;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.IOS.Model.Editors;

namespace Infragistics.Prototypes.IOS.Model
{
    #region Controls

	/// <summary>
    /// A horizontal group of radio buttons for switching between different views.
    /// </summary>
    /// <remarks>
    /// This control can be used by the prototype to show multiple pages of content.Each page is represented
    /// by a button and the user can click on the space between the buttons to go to the next or previous page.
    /// </remarks>

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class PageControl : 
        global::Infragistics.Prototypes.IOS.Model.ContainerListControl,
        IPageControl
    {

        public const int PageControlButtonsDefaultVisualWidth = 50;
        public const int PageControlButtonsDefaultVisualHeight = 10;
    
        #region  Constructors

        public PageControl()
        {
            OnInitialized();
        }

        private void OnInitialized()
        {
            _buttons = new PageControlButtons();
            _content = new PageControlContent()
            {
                CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control>() { _buttons }
            };
            _buttons.CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control>() { Container };
            Models = new Infragistics.Prototypes.Model.Views.Control[] { _content, _buttons };
            Infragistics.Prototypes.Model.Views.CompositeControl.SetX(Container, 0);
            Infragistics.Prototypes.Model.Views.CompositeControl.SetY(Container, 0);
            Infragistics.Prototypes.Model.Views.CompositeControl.SetX(_buttons, 130);
            Infragistics.Prototypes.Model.Views.CompositeControl.SetY(_buttons, 360);
            string key = Guid.NewGuid().ToString();
            Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(_buttons, key);
            Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(Container, key);
        }

        #endregion // Constructors

        #region Child Objects

        /// <summary>
        /// Represents a set of buttons used for switching between pages.
        /// </summary>

        public Infragistics.Prototypes.Model.Views.ViewElement Buttons {get {


            return _buttons;
        }}
        public override Infragistics.Prototypes.IOS.Model.IButtonBar HeaderButtons {get {


            return _buttons;
        }}

        /// <summary>
        /// Represents a set of containers one of which is shown depending upon
        /// the selected button.
        /// </summary>

        public override Infragistics.Prototypes.IOS.Model.ContainerList Container {get {


            return _content;
        }}

        #endregion // Child Objects

        #region Child Object Storage

        private PageControlButtons _buttons;
        private PageControlContent _content;

        #endregion // Child Object Storage

        #region Property Metadata

        public static readonly new Infragistics.Models.Data.DataType DataTypeInstance;

        #endregion // Property Metadata

        #region Data Type

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        #endregion // Data Type

        #region Design Metadata

        #region Load

		/// <summary>
		/// Loads the default instance of the control.
		/// </summary>
		public static void LoadDefault(DataObject dataObject)
		{
			PageControl control = (PageControl)dataObject;
            control.Container.AddItem(SR.Page(1), true);
            control.Container.AddItem(SR.Page(2), false);
            control.Container.AddItem(SR.Page(3), false);
		}

        #endregion // Load


        #endregion // Design Metadata

        #region Type Metadata

		static PageControl()
		{
			DataTypeInstance =
				new Infragistics.Models.Data.DataType(
                    "Infragistics.Prototypes.IOS.Model",
                    "PageControl",
					 Infragistics.Models.Data.DataTypeKind.Class,
					typeof(PageControl),
					typeof(ContainerListControl),
					null,
					(dataType) => new PageControl(),
					null,
					null
					);
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
					Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata designMetadata2 = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata()
				{
									Width = 320d,
					Height = 390d,
	Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Content,
	SearchTerms = { "Carousel", "Gallery" },
	Index = 3,
	
	
	LoadDefault = LoadDefault,
	
					ImageResource = "IOSPager",

					ControlName = SR.PageControl
				};
					Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, designMetadata2);
		}
        
        #endregion // Type Metadata

    }

    #endregion // Controls

}

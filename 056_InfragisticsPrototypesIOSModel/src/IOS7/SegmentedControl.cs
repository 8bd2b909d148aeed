namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Prototypes.IOS.Model.Editors;
    using Infragistics.Models.Data;
    using Infragistics.Common.Diagnostics;
    using Infragistics.Models.Injection;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedControl : Infragistics.Prototypes.IOS.Model.SegmentedControl
    {
        #region Public Constants
        public const int HeaderButtonsDefaultVisualWidth = 160;
        public const int HeaderButtonsDefaultVisualHeight = 42;
        #endregion

        #region Private Members
        private SegmentedControlButtons _segmentedControlButtons;
		private SegmentedControlContent _segmentedControlContent;

        #endregion 

        #region Public Static Members
		public static readonly DataType DataTypeInstance;
        #endregion

        #region Constructors
        static SegmentedControl()
        {
            DataTypeInstance = new DataType(
                "Infragistics.Prototypes.IOS.Model.IOS7",
                "SegmentedControl",
                DataTypeKind.Class,
                typeof(SegmentedControl),
                typeof(Infragistics.Prototypes.IOS.Model.SegmentedControl),
                null,
                t => new SegmentedControl(),
                null,
                null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
            metadata.Width = 320d;
            metadata.Height = 390d;
            metadata.Index = 5;
            metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Common;
            DataCollection<string> searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 2;
            searchTerms.Add(SR.SegmentedControl);
            searchTerms.Add(SR.SegmentedTabs);
            metadata.LoadDefault = LoadDefault;
            metadata.ControlName = SR.SegmentedTabs;
            metadata.ImageResource = "IOS7SegmentedTabsImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public SegmentedControl()
        {
        }
        #endregion

        #region Base Class Overrides
        public override Infragistics.Prototypes.Model.Views.Controls.ContainerList Container
        {
			get { return _segmentedControlContent; }
        }

        public override Infragistics.Prototypes.Model.Views.Controls.IButtonBar HeaderButtons
        {
            get { return _segmentedControlButtons; }
        }

        public override Infragistics.Prototypes.IOS.Model.SegmentedToggle SegmentedControlButtons
        {
            get { return _segmentedControlButtons; }
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion 

        #region Methods
        public static void LoadDefault(DataObject dataObject)
        {
            SegmentedControl segmentedControl = (SegmentedControl)dataObject;
            // for segmented control
            segmentedControl._segmentedControlButtons = new SegmentedControlButtons();
			segmentedControl._segmentedControlContent = new SegmentedControlContent
			{
				CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control>
				{
					segmentedControl.SegmentedControlButtons
				}
			};

			segmentedControl._segmentedControlButtons.CompositeParts = new List<Infragistics.Prototypes.Model.Views.Control>
			{
				segmentedControl.Container
			};

			segmentedControl.Models = new Infragistics.Prototypes.Model.Views.Control[]
                { 
                   segmentedControl.Container, 
                   segmentedControl.SegmentedControlButtons,
                };

			Infragistics.Prototypes.Model.Views.CompositeControl.SetX(segmentedControl.SegmentedControlButtons, 95);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetY(segmentedControl.SegmentedControlButtons, 0);
            Infragistics.Prototypes.Model.Views.CompositeControl.SetX(segmentedControl.Container, 0);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetY(segmentedControl.Container, 42);			

			var id = System.Guid.NewGuid().ToString();
			Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(segmentedControl.SegmentedControlButtons, id);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(segmentedControl.Container, id);

			segmentedControl.Container.AddItem("First", true);
			segmentedControl.Container.AddItem("Second", false);
        }

        public override void LabelModels(string baseId)
        {
			this.SegmentedControlButtons.Id = baseId + "_buttons";
			this.Container.Id = baseId + "_containers";

			for (int i = 0; i < this.Container.Items.Count; i++)
			{
				this.Container.Items[i].Id = baseId + "_container_" + i;
			}
        }

        #endregion 


    }
}

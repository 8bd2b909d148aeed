using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using System;

namespace Infragistics.Prototypes.IOS.Model
{
  // Composite control class
  [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
  public class SegmentedControl : ContainerListControl
  {
    public const int HeaderButtonsDefaultVisualWidth = 160;
    public const int HeaderButtonsDefaultVisualHeight = 42;

    private SegmentedControlButtons _segmentedControlButtons;
    private SegmentedControlContent _segmentedControlContent;

#pragma warning disable 1591
    new public static readonly global::Infragistics.Models.Data.DataType DataTypeInstance;

    public override ContainerList Container
    {
      get { return this._segmentedControlContent; }
    }
    public override IButtonBar HeaderButtons
    {
      get { return this._segmentedControlButtons; }
    }
    public virtual SegmentedToggle SegmentedControlButtons { get { return _segmentedControlButtons; } }

    public static void LoadDefault(Infragistics.Models.Data.DataObject dataObject) 
		{
			SegmentedControl segmentedControl = (SegmentedControl)((object)dataObject);
			segmentedControl._segmentedControlButtons = new SegmentedControlButtons();
			segmentedControl._segmentedControlContent = new SegmentedControlContent { CompositeParts = new System.Collections.Generic.List<Infragistics.Prototypes.Model.Views.Control>{segmentedControl.SegmentedControlButtons} };
			segmentedControl._segmentedControlButtons.CompositeParts = new System.Collections.Generic.List<Infragistics.Prototypes.Model.Views.Control> { segmentedControl.Container };

			segmentedControl.Models = new Infragistics.Prototypes.Model.Views.Control[] { segmentedControl.Container, segmentedControl.SegmentedControlButtons };
			Infragistics.Prototypes.Model.Views.CompositeControl.SetX(segmentedControl.SegmentedControlButtons, 95);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetY(segmentedControl.SegmentedControlButtons, 0);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetX(segmentedControl.Container, 0);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetY(segmentedControl.Container, SegmentedControl.HeaderButtonsDefaultVisualHeight);

			// Since this is a composite control with one-to-one relationship, we generate key and assign it to all parts
			string key = Guid.NewGuid().ToString();
			Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(segmentedControl.SegmentedControlButtons, key);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetKey(segmentedControl.Container, key);

			// Manipulate exposed control atoms
			segmentedControl.Container.AddItem("First", /* IsSelected */ true);
			segmentedControl.Container.AddItem("Second", false);
		}


    static SegmentedControl()
    {
      DataTypeInstance = new Infragistics.Models.Data.DataType(typeof(SegmentedControl).Namespace, "SegmentedControl", Infragistics.Models.Data.DataTypeKind.Object, typeof(SegmentedControl), typeof(ContainerListControl), null,
        (global::Infragistics.Models.Data.DataType t) => { { return new SegmentedControl(); } }, null, null);

      DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

      var tMetadata = new ThemedControlDesignMetadata()
      {
        Width = 320,
        Height = 390,
        Index = 5,
        Category = ControlCategory.Container,
        SearchTerms = 
				{
					SR.SegmentedControl,
					SR.SegmentedTabs					
				},
        LoadDefault = LoadDefault,
        ControlName = SR.SegmentedTabs,
        ImageResource = "IOSSegmentedTabsImage"
      };
      Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, tMetadata);
    }

    public SegmentedControl()
    {
    }

    public override Infragistics.Models.Data.DataType GetDataType() { return DataTypeInstance; }
#pragma warning restore 1591
  }
}

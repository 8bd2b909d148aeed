namespace Infragistics.Prototypes.IOS.Model {
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.IOS.Model.Editors;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class SegmentedControl : ContainerListControl {
        public const int HeaderButtonsDefaultVisualWidth = 160;
        public const int HeaderButtonsDefaultVisualHeight = 42;
        private SegmentedControlButtons _segmentedControlButtons;
        private SegmentedControlContent _segmentedControlContent;
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "SegmentedControl", DataTypeKind.Class, typeof(SegmentedControl), typeof(ContainerListControl), null, (t) => { return new SegmentedControl(); }, null);

        public override ContainerList Container {
            get {
                return _segmentedControlContent;
            }
        }
        public override IButtonBar HeaderButtons {
            get {
                return _segmentedControlButtons;
            }
        }
        public virtual SegmentedToggle SegmentedControlButtons {
            get {
                return _segmentedControlButtons;
            }
        }

        public override void LabelModels(string baseId) {
            this.SegmentedControlButtons.Id = (baseId + "_buttons");
            Container.Id = (baseId + "_containers");
            for (int i = 0; (i < Container.Items.Count); i = (i + 1)) {
                Container.Items[i].Id = (baseId + ("_container_" + i));
            }
        }

        public static void LoadDefault(DataObject dataObject) {
            SegmentedControl segmentedControl = ((SegmentedControl)(dataObject));
            segmentedControl._segmentedControlButtons = new SegmentedControlButtons();
            segmentedControl._segmentedControlContent = new SegmentedControlContent() {
                CompositeParts = new List<Control>() {
                    segmentedControl.SegmentedControlButtons,
                },
            };
            segmentedControl._segmentedControlButtons.CompositeParts = new List<Control>() {
                segmentedControl.Container,
            };
            segmentedControl.Models = new Control[] {
                        segmentedControl.Container,
                        segmentedControl.SegmentedControlButtons};
            CompositeControl.SetX(segmentedControl.SegmentedControlButtons, 95);
            CompositeControl.SetY(segmentedControl.SegmentedControlButtons, 0);
            CompositeControl.SetX(segmentedControl.Container, 0);
            CompositeControl.SetY(segmentedControl.Container, 42);
            string key = System.Guid.NewGuid().ToString();
            CompositeControl.SetKey(segmentedControl.SegmentedControlButtons, key);
            CompositeControl.SetKey(segmentedControl.Container, key);
            segmentedControl.Container.AddItem("First", true);
            segmentedControl.Container.AddItem("Second", false);
        }

        static SegmentedControl() {
            DataTypeInstance.SetMetadataCapacity(1);
            ThemedControlDesignMetadata meta_0 = (ThemedControlDesignMetadata)new ThemedControlDesignMetadata() {
                Width = ((double)(320)),
                Height = ((double)(390)),
                Index = ((int)(5)),
                Category = ((ControlCategory)(0)),
                SearchTerms = { 
                    SR.SegmentedControl,
                    SR.SegmentedTabs,
                },
                LoadDefault = ((Action<DataObject>)(LoadDefault)),
                ControlName = SR.SegmentedTabs,
                ImageResource = "IOSSegmentedTabsImage",
            };
            DataTypeInstance.AddMetadata(meta_0);
        }

        public SegmentedControl() {
        }

        public override DataType GetDataType() {
            return SegmentedControl.DataTypeInstance;
        }
    }
}

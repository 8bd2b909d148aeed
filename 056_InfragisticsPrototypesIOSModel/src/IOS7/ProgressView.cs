namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProgressView : Infragistics.Prototypes.IOS.Model.ProgressView {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ProgressView", DataTypeKind.Class, typeof(ProgressView), typeof(Infragistics.Prototypes.IOS.Model.ProgressView), null, (t) => { return new ProgressView(); }, null);

        protected override Color GetDefaultTrackColor() {
            return Color.FromArgb((255), (246), (246), (246));
        }
        protected override Color GetDefaultProgressColor() {
            return Color.FromArgb((255), (0), (122), (255));
        }

        static ProgressView() {
            DataTypeInstance.SetMetadataCapacity(1);
            ControlDesignMetadata meta_0 = (ControlDesignMetadata)new ControlDesignMetadata() {
                MinWidth = ((int)(30)),
                Width = ((double)(150)),
                Height = ((double)(9)),
                MinHeight = ((int)(9)),
                Index = ((int)(2)),
                Category = ((ControlCategory)(4)),
                ResizeDirection = ((ResizeDirections)(3)),
                SearchTerms = { 
                    "Indicator",
                    "Range",
                    "Bar",
                },
                ControlName = SR.ProgressView,
                ImageResource = "IOS7ProgressViewImage",
                LoadDefault = ((Action<DataObject>)(Infragistics.Prototypes.IOS.Model.ProgressView.LoadDefault)),
                HideEnableDisableAllIteractionsAction = true,
            };
            DataTypeInstance.AddMetadata(meta_0);
        }

        public ProgressView() {
        }

        public override DataType GetDataType() {
            return ProgressView.DataTypeInstance;
        }
    }
}

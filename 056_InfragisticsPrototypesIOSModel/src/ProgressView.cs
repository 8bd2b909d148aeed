namespace Infragistics.Prototypes.IOS.Model {
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ProgressView : ProgressBar {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "ProgressView", DataTypeKind.Class, typeof(ProgressView), typeof(ProgressBar), null, (t) => { return new ProgressView(); }, LoadTypeMembers);
        public static readonly DataProperty ProgressColorProperty = DataProperty.Create<ProgressView, Color>(DataTypeInstance, "ProgressColor", ColorDataType.Instance, (obj) => { return GetDefaultProgressColorFor(obj); });
        public static readonly DataProperty TrackColorProperty = DataProperty.Create<ProgressView, Color>(DataTypeInstance, "TrackColor", ColorDataType.Instance, (obj) => { return GetDefaultTrackColorFor(obj); });
        private Color _progressColor;
        private Color _trackColor;

        protected override Color GetDefaultBackground() {
            return Color.FromArgb((255), (68), (121), (231));
        }
        protected virtual Color GetDefaultProgressColor() {
            return Color.FromArgb((255), (255), (255), (255));
        }
        protected virtual Color GetDefaultTrackColor() {
            return Color.FromArgb((255), (36), (114), (237));
        }

        static ProgressView() {
            DataTypeInstance.SetMetadataCapacity(1);
            ThemedControlDesignMetadata meta_0 = (ThemedControlDesignMetadata)new ThemedControlDesignMetadata() {
                PropertyValues = {
                    new ThemePropertyValue() {
                        Property = ProgressView.TrackColorProperty,
                        Value = "ProgressViewTrackColor",
                    },
                },
                DefaultBlue = true,
                MinWidth = ((int)(30)),
                Width = ((double)(150)),
                Height = ((double)(11)),
                Index = ((int)(2)),
                Category = ((ControlCategory)(4)),
                ResizeDirection = ((ResizeDirections)(3)),
                SearchTerms = { 
                    "Indicator",
                    "Range",
                    "Bar",
                },
                ControlName = SR.ProgressView,
                ImageResource = "IOSProgressViewImage",
                LoadDefault = ((Action<DataObject>)(ProgressBar.LoadDefault)),
                HideEnableDisableAllIteractionsAction = true,
            };
            DataTypeInstance.AddMetadata(meta_0);
            TrackColorProperty.SetMetadataCapacity(1);
            PropertyDesignMetadata meta_1 = (PropertyDesignMetadata)new PropertyDesignMetadata() {
                Description = SR.TrackColor,
            };
            TrackColorProperty.AddMetadata(meta_1);
        }

        public ProgressView() {
            Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            collection.Capacity = 2;
            collection.Add(ProgressColorProperty);
            collection.Add(TrackColorProperty);
        }

        public override DataType GetDataType() {
            return ProgressView.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer) {
            writer.WriteObject(ProgressView.ProgressColorProperty, _progressColor);
            writer.WriteObject(ProgressView.TrackColorProperty, _trackColor);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            switch (prop.Name.Length) {
            case 10:
                if ((prop == ProgressView.TrackColorProperty)) {
                    return this.TrackColor;
                }
                
                break;
            case 13:
                if ((prop == ProgressView.ProgressColorProperty)) {
                    return this.ProgressColor;
                }
                
                break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            switch (prop.Name.Length) {
            case 10:
                if ((prop == ProgressView.TrackColorProperty)) {
                    this.TrackColor = ((Color)(value));
                    return;
                }
                
                break;
            case 13:
                if ((prop == ProgressView.ProgressColorProperty)) {
                    this.ProgressColor = ((Color)(value));
                    return;
                }
                
                break;
            }
            base.SetValue(prop, value);
        }

        private static Color GetDefaultProgressColorFor(ProgressView obj) {
            return obj.GetDefaultProgressColor();
        }

        private static Color GetDefaultTrackColorFor(ProgressView obj) {
            return obj.GetDefaultTrackColor();
        }

        private void Initialize() {
            ProgressColor = GetDefaultProgressColor();
            TrackColor = GetDefaultTrackColor();
        }

        public Color ProgressColor {
            get {
                return _progressColor;
            }
            set {
                if ((_progressColor != value)) {
                    this.SetValue(ProgressView.ProgressColorProperty, value, null, ref _progressColor);
                }
                
            }
        }

        public Color TrackColor {
            get {
                return _trackColor;
            }
            set {
                if ((_trackColor != value)) {
                    this.SetValue(ProgressView.TrackColorProperty, value, null, ref _trackColor);
                }
                
            }
        }
    }
}

namespace Infragistics.Prototypes.IOS.Model
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActionButton : Infragistics.Prototypes.Model.Views.Controls.Button
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        static ActionButton()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model", "ActionButton", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.ActionButton), typeof(Infragistics.Prototypes.Model.Views.Controls.Button), null, (t) => new Infragistics.Prototypes.IOS.Model.ActionButton(), Infragistics.Prototypes.IOS.Model.ActionButton.LoadTypeMembers, null);
            ButtonTypeProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "ButtonType", typeof(string), string.Empty, Infragistics.Models.Data.DataPropertyFlags.None);
            GradientTypeProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "GradientType", Infragistics.Prototypes.IOS.Model.GradientTypeDataType.Instance, Infragistics.Prototypes.IOS.Model.GradientType.Smooth, Infragistics.Models.Data.DataPropertyFlags.None);
            LoadAssociatedMetadata();
        }

        public static readonly Infragistics.Models.Data.DataProperty ButtonTypeProperty;
        public static readonly Infragistics.Models.Data.DataProperty GradientTypeProperty;
        public static Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[] ElementList
        {
            get
            {
                return new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition[]
                {
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Edit", Name = "ActionButtonEdit", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)66,(byte)98,(byte)142) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)94,(byte)104) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Edit" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Edit" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Cancel", Name = "ActionButtonCancel", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)66,(byte)98,(byte)142) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)94,(byte)104) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Cancel" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Cancel" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Save", Name = "ActionButtonSave", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)35,(byte)98,(byte)222) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)94,(byte)104) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Save" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Save" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Done", Name = "ActionButtonDone", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)35,(byte)98,(byte)222) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)94,(byte)104) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Done" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Done" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Undo", Name = "ActionButtonUndo", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)106,(byte)122,(byte)147) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)100,(byte)120) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Undo" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Undo" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Redo", Name = "ActionButtonRedo", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)106,(byte)122,(byte)147) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)100,(byte)120) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Redo" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Redo" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" },
                    new Infragistics.Prototypes.Model.Views.Controls.ElementControlPickerDefinition() { Description = "Delete", Name = "ActionButtonDelete", ValueAssignments = new System.Collections.Generic.Dictionary<Infragistics.Models.Data.DataProperty, object>() { { Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)213,(byte)11,(byte)17) }, { Infragistics.Prototypes.Model.Views.Controls.Text.ForegroundProperty, System.Windows.Media.Colors.White }, { Infragistics.Prototypes.Model.Views.Controls.Button.BorderColorProperty, System.Windows.Media.Color.FromArgb((byte)255,(byte)86,(byte)94,(byte)104) }, { Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty, "Delete" }, { Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, "Delete" }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontSizeProperty, 12.0 }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontStyleProperty, Infragistics.Prototypes.Model.Views.Controls.FontStyle.Italic }, { Infragistics.Prototypes.Model.Views.Controls.Text.FontFamilyProperty, ThemeDefaultValues.FontFamily } }, ResourceData = "ActionButtonTemplateData" }
                };
            }
        }
        public static void LoadDefault(Infragistics.Models.Data.DataObject obj)
        {
            Infragistics.Prototypes.IOS.Model.ActionButton t = (Infragistics.Prototypes.IOS.Model.ActionButton)obj;
            t.Text = "Edit";
            t.ButtonType = "Edit";
        }
        protected override double GetDefaultFontSize()
        {
            return 12d;
        }
        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Colors.White;
        }
        protected override System.Windows.Media.Color GetDefaultBorderColor()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)86, (byte)94, (byte)104);
        }
        protected override System.Windows.Media.Color GetDefaultBackground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)66, (byte)98, (byte)142);
        }
        private static void LoadAssociatedMetadata()
        {
            {
                Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Infragistics.Prototypes.IOS.Model.ActionButton.DataTypeInstance, 1);
                Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue propertyValue0 = new Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue();
                propertyValue0.Property = Infragistics.Prototypes.Model.Views.Controls.Button.BackgroundProperty;
                propertyValue0.Value = @"ActionButtonBackground";
                Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata metadata = new Infragistics.Prototypes.Model.Views.Design.ThemedControlDesignMetadata();
                metadata.Width = 48d;
                metadata.Height = 30d;
                metadata.MinWidth = 20;
                metadata.MinHeight = 12;
                metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Buttons;
                metadata.Index = 3;
                {
                    Infragistics.Models.Data.DataCollection<string> collection = metadata.SearchTerms;
                    collection.Capacity = 3;
                    collection.Add("Command");
                    collection.Add("Action");
                    collection.Add("Button");
                }
                metadata.ControlName = SR.ActionButton;
                metadata.LoadDefault = Infragistics.Prototypes.IOS.Model.ActionButton.LoadDefault;
                metadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
                metadata.ImageResource = @"IOSActionButtonImage";
                {
                    Infragistics.Models.Data.DataCollection<Infragistics.Prototypes.Model.Views.Design.ThemePropertyValue> collection = metadata.PropertyValues;
                    collection.Capacity = 1;
                    collection.Add(propertyValue0);
                }
                Infragistics.Models.Data.DataObjectImpl.AddMetadata(Infragistics.Prototypes.IOS.Model.ActionButton.DataTypeInstance, metadata);

            }
            {
                Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, 1);
                Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata metadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
                metadata.Description = SR.Type;
                Infragistics.Models.Data.DataObjectImpl.AddMetadata(Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, metadata);

            }
            {
                Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty, 1);
                Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata metadata = new Infragistics.Prototypes.Model.Views.Design.PropertyDesignMetadata();
                metadata.Description = SR.Gradient;
                Infragistics.Models.Data.DataObjectImpl.AddMetadata(Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty, metadata);

            }
        }
        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(ButtonTypeProperty);
            collection.Add(GradientTypeProperty);
        }
        public ActionButton()
        {
            this.Initialize();
        }
        private void Initialize()
        {
            this.ButtonType = string.Empty;
            this.GradientType = Infragistics.Prototypes.IOS.Model.GradientType.Smooth;
        }
        private string _buttonType;
        public string ButtonType
        {
            get
            {
                return _buttonType;
            }
            set
            {
                if (_buttonType != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.ValidateStringValue(value, @"ButtonType");
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, value, null, ref _buttonType);
                }
            }
        }

        private Infragistics.Prototypes.IOS.Model.GradientType _gradientType;
        public Infragistics.Prototypes.IOS.Model.GradientType GradientType
        {
            get
            {
                return _gradientType;
            }
            set
            {
                if (_gradientType != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty, value, null, ref _gradientType);
                }
            }
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty, this.ButtonType);
            writer.WriteEnum(Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty, this.GradientType, Infragistics.Prototypes.IOS.Model.GradientTypeDataType.Instance.Flags);
            base.WriteValues(writer);
        }
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if ((object)prop == Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty)
                            return this.ButtonType;
                        break;
                    }
                case 12:
                    {
                        if ((object)prop == Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty)
                            return this.GradientType;
                        break;
                    }
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if ((object)prop == Infragistics.Prototypes.IOS.Model.ActionButton.ButtonTypeProperty)
                        {
                            this.ButtonType = (string)value;
                            return;
                        }
                        break;
                    }
                case 12:
                    {
                        if ((object)prop == Infragistics.Prototypes.IOS.Model.ActionButton.GradientTypeProperty)
                        {
                            this.GradientType = (Infragistics.Prototypes.IOS.Model.GradientType)value;
                            return;
                        }
                        break;
                    }
            }
            base.SetValue(prop, value);
        }
    }
}

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActionButton : Infragistics.Prototypes.IOS.Model.ActionButton
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        static ActionButton()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ActionButton", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActionButton), typeof(Infragistics.Prototypes.IOS.Model.ActionButton), null, (t) => new Infragistics.Prototypes.IOS.Model.IOS7.ActionButton(), null, null);
            LoadAssociatedMetadata();
        }

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb((byte)255, (byte)0, (byte)122, (byte)255);
        }
        protected override double GetDefaultFontSize()
        {
            return 16d;
        }
        private static void LoadAssociatedMetadata()
        {
            {
                Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Infragistics.Prototypes.IOS.Model.IOS7.ActionButton.DataTypeInstance, 1);
                Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
                metadata.Width = 50d;
                metadata.Height = 30d;
                metadata.MinWidth = 20;
                metadata.MinHeight = 12;
                metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Buttons;
                metadata.Index = 3;
                {
                    Infragistics.Models.Data.DataCollection<string> collection = metadata.SearchTerms;
                    collection.Capacity = 3;
                    collection.Add("Command");
                    collection.Add("Action");
                    collection.Add("Button");
                }
                metadata.ControlName = SR.ActionButton;
                metadata.LoadDefault = Infragistics.Prototypes.IOS.Model.ActionButton.LoadDefault;
                metadata.TextProperty = Infragistics.Prototypes.Model.Views.Controls.Button.TextProperty;
                metadata.ImageResource = @"IOS7ActionButtonImage";
                Infragistics.Models.Data.DataObjectImpl.AddMetadata(Infragistics.Prototypes.IOS.Model.IOS7.ActionButton.DataTypeInstance, metadata);

            }
        }
        public ActionButton()
        {
        }
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class ActivityIndicator : Infragistics.Prototypes.IOS.Model.ActivityIndicator
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance;
        static ActivityIndicator()
        {
            DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.IOS.Model.IOS7", "ActivityIndicator", Infragistics.Models.Data.DataTypeKind.Class, typeof(Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator), typeof(Infragistics.Prototypes.IOS.Model.ActivityIndicator), null, (t) => new Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator(), null, null);
            LoadAssociatedMetadata();
        }

        protected override void SetControlBounds(Infragistics.Prototypes.Model.Primitives.Bounds bounds)
        {
            Infragistics.Prototypes.Model.Primitives.Bounds maintainedBounds = Infragistics.Prototypes.Model.Primitives.Bounds.Create(bounds.Left, bounds.Top, System.Math.Min(bounds.Width, bounds.Height), System.Math.Min(bounds.Width, bounds.Height), bounds.MinWidth, bounds.MaxWidth, bounds.MinHeight, bounds.MaxHeight, false, false);
            Infragistics.Prototypes.Model.Views.Panel.SetBounds(this, maintainedBounds);
        }
        private static void LoadAssociatedMetadata()
        {
            {
                Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator.DataTypeInstance, 1);
                Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata metadata = new Infragistics.Prototypes.Model.Views.Design.ControlDesignMetadata();
                metadata.Width = 35d;
                metadata.Height = 35d;
                metadata.MinWidth = 20;
                metadata.MinHeight = 20;
                metadata.Index = 7;
                metadata.ResizeKeepsProportions = true;
                metadata.Category = Infragistics.Prototypes.Model.Views.Design.ControlCategory.Buttons;
                {
                    Infragistics.Models.Data.DataCollection<string> collection = metadata.SearchTerms;
                    collection.Capacity = 2;
                    collection.Add("Loading");
                    collection.Add("Progress");
                }
                metadata.ControlName = SR.ActivityIndicator;
                metadata.ImageResource = @"IOS7ActivityIndicatorImage";
                Infragistics.Models.Data.DataObjectImpl.AddMetadata(Infragistics.Prototypes.IOS.Model.IOS7.ActivityIndicator.DataTypeInstance, metadata);

            }
        }
        public ActivityIndicator()
        {
        }
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
}

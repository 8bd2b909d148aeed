using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using FontStyle = Infragistics.Prototypes.Model.Views.Controls.FontStyle;

namespace Infragistics.Prototypes.IOS.Model.IOS7
{
    #region DatePicker

    [System.CodeDom.Compiler.GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DatePicker : Infragistics.Prototypes.IOS.Model.DatePicker
    {
        public static readonly DataType DataTypeInstance;

        static DatePicker()
        {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "DatePicker", DataTypeKind.Class, typeof(DatePicker), typeof(Infragistics.Prototypes.IOS.Model.DatePicker), null, type => new DatePicker(), null, null);

            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata controlMetadata = new ControlDesignMetadata();
            controlMetadata.Width = double.NaN;
            controlMetadata.Height = double.NaN;
            controlMetadata.Index = 4;
            controlMetadata.Category = ControlCategory.Pickers;
            controlMetadata.RemoveWhenUnselected = Label.RemoveWhenUnselected;
            DataCollection<string> searchTerms = controlMetadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Date");
            searchTerms.Add("Time");
            searchTerms.Add("Label");
            controlMetadata.ControlName = SR.DatePicker;
            controlMetadata.HasHorizontalAutoSize = true;
            controlMetadata.HasVerticalAutoSize = true;
            controlMetadata.TextProperty = Label.TextProperty;
            controlMetadata.LoadDefault = Infragistics.Prototypes.IOS.Model.DatePicker.LoadDefault;
            controlMetadata.ImageResource = "IOSDatePickerImage";
            DataObjectImpl.AddMetadata(DataTypeInstance, controlMetadata);
        }

        public DatePicker()
        {
        }

        protected override FontStyle GetDefaultFontStyle()
        {
            return FontStyle.MediumLight;
        }

        protected override double GetDefaultFontSize()
        {
            return 14d;
        }

        protected override System.Windows.Media.Color GetDefaultForeground()
        {
            return System.Windows.Media.Color.FromArgb(255, 88, 85, 85);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
    }
    #endregion

}

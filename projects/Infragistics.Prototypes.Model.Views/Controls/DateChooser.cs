using System;
using System.CodeDom.Compiler;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DateChooser : Infragistics.Prototypes.Model.Views.Controls.Text
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "DateChooser", Infragistics.Models.Data.DataTypeKind.Object, typeof(Infragistics.Prototypes.Model.Views.Controls.DateChooser), typeof(Infragistics.Prototypes.Model.Views.Controls.Text), null, (t) => new DateChooser(), LoadTypeMembers, null);
        public static readonly Infragistics.Models.Data.DataProperty BackgroundProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "Background", Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance, Colors.White, Infragistics.Models.Data.DataPropertyFlags.None);

        public static readonly Infragistics.Models.Data.DataProperty SelectedDateProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "SelectedDate", typeof(System.DateTime), (System.DateTime)(System.DateTime.Now), Infragistics.Models.Data.DataPropertyFlags.None);

        private System.Windows.Media.Color _background;

        private System.DateTime _selectedDate;

        static DateChooser()
        {
            Infragistics.Models.Data.DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            ControlDesignMetadata metadata = new ControlDesignMetadata();
            metadata.DisplayInToolbox = false;
            metadata.Width = 120;
            metadata.Height = double.NaN;
            metadata.Index = 5;
            metadata.Category = ControlCategory.ListsPickers;
            metadata.ControlName = "Date Picker";
            var searchTerms = metadata.SearchTerms;
            searchTerms.Capacity = 3;
            searchTerms.Add("Selector");
            searchTerms.Add("Date");
            searchTerms.Add("Calendar");
            metadata.ResizeDirection = Infragistics.Prototypes.Model.Design.ResizeDirections.Horizontal;
            Infragistics.Models.Data.DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public DateChooser() : 
                base()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(BackgroundProperty);
            collection.Add(SelectedDateProperty);
        }

        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, this._background);
            writer.WriteDateTime(SelectedDateProperty, this._selectedDate);
            base.WriteValues(writer);
        }

        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (object.ReferenceEquals(prop, BackgroundProperty))
                    {
                        return this.Background;
                    }

                    break;
                case 12:
                    if (object.ReferenceEquals(prop, SelectedDateProperty))
                    {
                        return this.SelectedDate;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (object.ReferenceEquals(prop, BackgroundProperty))
                    {
                        this.Background = ((System.Windows.Media.Color)(value));
                        return;
                    }

                    break;
                case 12:
                    if (object.ReferenceEquals(prop, SelectedDateProperty))
                    {
                        this.SelectedDate = ((System.DateTime)(value));
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        private void Initialize()
        {
            this.Background = Colors.White;
            this.SelectedDate = System.DateTime.Now;
        }

        public System.Windows.Media.Color Background
        {
            get
            {
                return this._background;
            }
            set
            {
                if (this._background != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref this._background);
                }
            }
        }

        public System.DateTime SelectedDate
        {
            get
            {
                return this._selectedDate;
            }
            set
            {
                if (this._selectedDate != value)
                {
                    Infragistics.Models.Data.DataObjectImpl.SetValue(this, SelectedDateProperty, value, null, ref this._selectedDate);
                }
            }
        }
    }
}

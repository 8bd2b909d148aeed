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

    public class Calendar : Text
    {
 #region Public Static Fields

        public  static readonly DataType DataTypeInstance = new DataType(
                /* nameSpace */                 "Infragistics.Prototypes.Model.Views.Controls",
                /* name */                      "Calendar",
                /* kind */                      DataTypeKind.Class,
                /* type */                      typeof(Calendar),
                /* baseType */                  typeof(Text),
                /* implements */                null,
                /* instanceCreator */           t => new Calendar(),
                /* typeMemberLoader */          LoadTypeMembers,
                /* serializer */                null);
        

        public  static readonly DataProperty BackgroundProperty = DataProperty.Create(DataTypeInstance, "Background", (DataType)(global::Infragistics.Prototypes.Model.Views.Primitives.ColorDataType.Instance), 
                                                                                    /* defaultValue */       (Color)(global::System.Windows.Media.Colors.White),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
        

        public  static readonly DataProperty SelectedDateProperty = DataProperty.Create(DataTypeInstance, "SelectedDate", typeof(System.DateTime), 
                                                                                    /* defaultValue */       (System.DateTime)(System.DateTime.Now),
                                                                                    /* flags */              (DataPropertyFlags)(DataPropertyFlags.None));
                                    
        

#endregion //Public Static Fields

#region Private Fields
        private System.Windows.Media.Color _background;
        private System.DateTime _selectedDate;

#endregion //Private Fields

#region Static Initializer

        static Calendar()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata0 = new ControlDesignMetadata { DisplayInToolbox= false,
                                                     Width= double.NaN,
                                                     Height= double.NaN,
                                                     Index= 6,
                                                     Category= ControlCategory.ListsPickers,
                                                     SearchTerms= { "Month", "Day", "Year", "Time", },
                                                     ResizeDirection= global::Infragistics.Prototypes.Model.Design.ResizeDirections.None,
                                                   };

            DataObjectImpl.AddMetadata(DataTypeInstance, metadata0);
            
            
        }

#endregion //Static Initializer

#region Instance Constructor
        public Calendar()
        {
            Initialize();
        }
#endregion //Instance Constructor

#region Data Type Implementation

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(BackgroundProperty);
            collection.Add(SelectedDateProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }
#endregion //Data Type Implementation

#region IDataObject Implementation

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(BackgroundProperty, _background);
            writer.WriteDateTime(SelectedDateProperty, _selectedDate);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty) { return this.Background; }
                    break;
                case 12:
                    if (prop == SelectedDateProperty) { return this.SelectedDate; }
                    break;

            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    if (prop == BackgroundProperty) { this.Background = ((System.Windows.Media.Color)(value)); return; }
                    break;
                case 12:
                    if (prop == SelectedDateProperty) { this.SelectedDate = ((System.DateTime)(value)); return; }
                    break;


            }

            base.SetValue(prop, value);
        }
#endregion //IDataObject Implementation

#region Private Methods
    private void Initialize()
    {
        this.Background = Colors.White;		
        this.SelectedDate = DateTime.Now;
    }
#endregion //Private Methods

#region Properties

        /// <summary>
        /// Gets/sets the Background
        /// </summary>
        public System.Windows.Media.Color Background
        {
            get
            {
                return _background;
            }
            set
            {
                if (_background != value)
                {
                    DataObjectImpl.SetValue(this, BackgroundProperty, value, null, ref _background);
                }
            }
        }

        /// <summary>
        /// Gets/sets the SelectedDate
        /// </summary>
        public System.DateTime SelectedDate
        {
            get
            {
                return _selectedDate;
            }
            set
            {
                if (_selectedDate != value)
                {
                    DataObjectImpl.SetValue(this, SelectedDateProperty, value, null, ref _selectedDate);
                }
            }
        }
 #endregion //Properties
    }
}

using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
#pragma warning disable 0109

namespace Infragistics.Prototypes.Model.Shares
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class TocEntry : DataObject 
    {
        // ===========================================================
        #region Constructors / Initializers

        public TocEntry()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 4;
            collection.Add(TocEntry.LabelProperty);
            collection.Add(TocEntry.TypeProperty);
            collection.Add(TocEntry.TargetProperty);
            collection.Add(TocEntry.ItemsProperty);
        }

        private void Initialize()
        {
            this.Label = String.Empty;
            this.Type = String.Empty;
        }

        #endregion //Constructors / Initializers

        #region Base Class Overrides

        public override DataType GetDataType()
        {
            return TocEntry.DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TocEntry.LabelProperty, this._label);
            writer.WriteString(TocEntry.TypeProperty, this._type);
            writer.WriteDataObject(TocEntry.TargetProperty, this._target);
            writer.WriteCollection(TocEntry.ItemsProperty, this.Items);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TocEntry.TypeProperty)
                    {
                        return this.Type;
                    }
                    break;
                case 5:
                    if (prop == TocEntry.LabelProperty)
                    {
                        return this.Label;
                    }
                    if (prop == TocEntry.ItemsProperty)
                    {
                        return this.Items;
                    }
                    break;
                case 6:
                    if (prop == TocEntry.TargetProperty)
                    {
                        return this.Target;
                    }
                    break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == TocEntry.TypeProperty)
                    {
                        this.Type = (String)value;
                        return;
                    }
                    break;
                case 5:
                    if (prop == TocEntry.LabelProperty)
                    {
                        this.Label = (String)value;
                        return;
                    }
                    if (prop == TocEntry.ItemsProperty)
                        DataObjectImpl.ThrowCannotSetCollectionProperty("Items");
                    break;
                case 6:
                    if (prop == TocEntry.TargetProperty)
                    {
                        this.Target = (TocEntryTarget)value;
                        return;
                    }
                    break;
            }
            base.SetValue(prop, value);
        }

        #endregion //Base Class Overrides

        #region Data Type



        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Shares", "TocEntry", DataTypeKind.CompositeType, typeof(TocEntry), typeof(DataObject), null, t => new TocEntry(), (t, c) => LoadTypeMembers(t, c), null);


        #endregion //Data Type

        #region Properties





        public static readonly DataProperty LabelProperty = DataProperty.Create(TocEntry.DataTypeInstance, "Label", typeof(String), String.Empty, DataPropertyFlags.None);

        private String _label;

        public String Label
        {
            get
            {
                return this._label;
            }
            set
            {
                if (this._label != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Label");
                    DataObjectImpl.SetValue(this, TocEntry.LabelProperty, value, null, ref this._label);
                    return;
                }
            }
        }





        public static readonly DataProperty TypeProperty = DataProperty.Create(TocEntry.DataTypeInstance, "Type", typeof(String), String.Empty, DataPropertyFlags.None);

        private String _type;

        public String Type
        {
            get
            {
                return this._type;
            }
            set
            {
                if (this._type != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "Type");
                    DataObjectImpl.SetValue(this, TocEntry.TypeProperty, value, null, ref this._type);
                    return;
                }
            }
        }





        public static readonly DataProperty TargetProperty = DataProperty.Create(TocEntry.DataTypeInstance, "Target", typeof(TocEntryTarget), null, DataPropertyFlags.None);

        private TocEntryTarget _target;

        public TocEntryTarget Target
        {
            get
            {
                return this._target;
            }
            set
            {
                if (this._target != value)
                {
                    DataObjectImpl.SetDataObjectValue(this, TocEntry.TargetProperty, value, null, ref this._target);
                    return;
                }
            }
        }





        public static readonly DataProperty ItemsProperty = DataProperty.Create(TocEntry.DataTypeInstance, "Items", typeof(DataCollection<TocEntry>), null, DataPropertyFlags.None);

        private DataCollection<TocEntry> _items;

        public DataCollection<TocEntry> Items
        {
            get
            {
                if (this._items == null)
                    this._items = new DataCollection<TocEntry>(this, TocEntry.ItemsProperty);
                return this._items;
            }
        }




        #endregion //Properties
    }
}

namespace Infragistics.Prototypes.Model
{
    using System;
    using System.ComponentModel;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class RecentlyUsedReference : DataObject
    {
        #region Data Type Instance

        public static readonly DataType DataTypeInstance = new DataType(
            "Infragistics.Prototypes.Model",
            "RecentlyUsedReference",
            DataTypeKind.CompositeType,
            typeof(RecentlyUsedReference),
            typeof(DataObject),
            null,
            t => new RecentlyUsedReference(),
            LoadTypeMembers,
            null);

        #endregion // Data Type Instance

        #region Type Members

        #region Reference

        public static readonly DataProperty ReferenceProperty = DataProperty.Create(
            DataTypeInstance,
            "Reference",
            DocRefDataType.Instance,
            null,
            DataPropertyFlags.None);

        #endregion // Reference

        #region LastOpened

        public static readonly DataProperty LastOpenedProperty = DataProperty.Create(
            DataTypeInstance,
            "LastOpened",
            typeof(DateTime),
            DateTime.MinValue,
            DataPropertyFlags.None);

        #endregion // LastOpened

        #region IsOpened

        public static readonly DataProperty IsOpenedProperty = DataProperty.Create(
            DataTypeInstance,
            "IsOpened",
            typeof(bool),
            false,
            DataPropertyFlags.None);

        #endregion // IsOpened

        #region IsSelected

        public static readonly DataProperty IsSelectedProperty = DataProperty.Create(
            DataTypeInstance,
            "IsSelected",
            typeof(bool),
            false,
            DataPropertyFlags.None);

        #endregion // IsSelected

        #region IsLoose

        public static readonly DataProperty IsLooseProperty = DataProperty.Create(
            DataTypeInstance,
            "IsLoose",
            typeof(bool),
            false,
            DataPropertyFlags.None);

        #endregion // IsLoose

        static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 5;
            collection.Add(ReferenceProperty);
            collection.Add(LastOpenedProperty);
            collection.Add(IsOpenedProperty);
            collection.Add(IsSelectedProperty);
            collection.Add(IsLooseProperty);
        }
    
        #endregion // Type Members

        private DocRef _reference;
        private DateTime _lastOpened;
        private bool _isOpened;
        private bool _isSelected;
        private bool _isLoose;

        public RecentlyUsedReference()
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(ReferenceProperty, _reference);
            writer.WriteDateTime(LastOpenedProperty, _lastOpened);
            writer.WriteBool(IsOpenedProperty, _isOpened);
            writer.WriteBool(IsSelectedProperty, _isSelected);
            writer.WriteBool(IsLooseProperty, _isLoose);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == IsLooseProperty)
                    {
                        return this.IsLoose;
                    }

                    break;
                case 8:
                    if (prop == IsOpenedProperty)
                    {
                        return this.IsOpened;
                    }

                    break;
                case 9:
                    if (prop == ReferenceProperty)
                    {
                        return this.Reference;
                    }

                    break;
                case 10:
                    if (prop == LastOpenedProperty)
                    {
                        return this.LastOpened;
                    }

                    if (prop == IsSelectedProperty)
                    {
                        return this.IsSelected;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);

        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 7:
                    if (prop == IsLooseProperty)
                    {
                        this.IsLoose = (bool)value;
                        return;
                    }

                    break;
                case 8:
                    if (prop == IsOpenedProperty)
                    {
                        this.IsOpened = (bool)value;
                        return;
                    }

                    break;
                case 9:
                    if (prop == ReferenceProperty)
                    {
                        this.Reference = (DocRef)value;
                        return;
                    }

                    break;
                case 10:
                    if (prop == LastOpenedProperty)
                    {
                        this.LastOpened = (DateTime)value;
                        return;
                    }

                    if (prop == IsSelectedProperty)
                    {
                        this.IsSelected = (bool)value;
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }

        public DocRef Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                if (_reference != value)
                {
                    DataObjectImpl.SetValue(this, ReferenceProperty, value, null, ref _reference);
                }
            }
        }

        public DateTime LastOpened
        {
            get
            {
                return _lastOpened;
            }
            set
            {
                if (_lastOpened != value)
                {
                    DataObjectImpl.SetValue(this, LastOpenedProperty, value, null, ref _lastOpened);
                }
            }
        }

        public bool IsOpened
        {
            get
            {
                return _isOpened;
            }
            set
            {
                if (_isOpened != value)
                {
                    DataObjectImpl.SetValue(this, IsOpenedProperty, value, null, ref _isOpened);
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected != value)
                {
                    DataObjectImpl.SetValue(this, IsSelectedProperty, value, null, ref _isSelected);
                }
            }
        }

        public bool IsLoose
        {
            get
            {
                return _isLoose;
            }
            set
            {
                if (_isLoose != value)
                {
                    DataObjectImpl.SetValue(this, IsLooseProperty, value, null, ref _isLoose);
                }
            }
        }
    }
}

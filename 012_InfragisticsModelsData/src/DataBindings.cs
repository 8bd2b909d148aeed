using System;
using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Serialization;
namespace Infragistics.Models.Data
{
    [GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class DataBindings : DataMember
    {
        private Func<DataBindingGroup> _getBindings;
        private Type _sourceType;
        private Type _targetType;
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Models.Data", "DataBindings", DataTypeKind.CompositeType, typeof(DataBindings), typeof(DataMember), null, (t) => new DataBindings(), new Action<DataType, DataCollection<DataMember>>(LoadTypeMembers), null);

        public static readonly DataProperty SourceTypeProperty = DataProperty.Create(DataBindings.DataTypeInstance, "SourceType", typeof(Type), null, DataPropertyFlags.None);
        public static readonly DataProperty TargetTypeProperty = DataProperty.Create(DataBindings.DataTypeInstance, "TargetType", typeof(Type), null, DataPropertyFlags.None);
        public DataBindings(DataType ownerDataType, string name, Type sourceType, Type targetType, Func<Infragistics.Models.Data.Bindings.DataBindingGroup> getBindings)
            : base(ownerDataType, name)
        {
            DataContract.NotNull(sourceType, "sourceType");
            DataContract.NotNull(targetType, "targetType");
            this.Initialize(ownerDataType, name, sourceType, targetType, getBindings);
        }

        #region Overrides of DataMember

        /// <summary>
        /// Gets the `DataMemberType` that identifies what kind of DataMember this instance is.
        /// </summary>
        public override DataMemberType MemberType
        {
            get { return DataMemberType.Bindings; }
        }
        #endregion // Overrides of DataMember

        #region Public methods

        #region GetBindings

        /// <summary>
        /// Retrieving the bindings instance for this data binding.
        /// </summary>
        public DataBindingGroup GetBindings()
        {
            return _getBindings();
        }

        #endregion // GetBindings

        #endregion // Public methods

        #region Private methods

        private void Initialize(DataType ownerDataType, string name, Type sourceType, Type targetType, Func<DataBindingGroup> getBindings)
        {
            this.InitializeMember(ownerDataType, name);
            _sourceType = sourceType;
            _targetType = targetType;
            _getBindings = getBindings;
        }

        #endregion // Private methods
        public DataBindings()
            : base()
        {
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(SourceTypeProperty);
            collection.Add(TargetTypeProperty);
        }
        public override DataType GetDataType()
        {
            return DataBindings.DataTypeInstance;
        }
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(SourceTypeProperty, this._sourceType);
            writer.WriteObject(TargetTypeProperty, this._targetType);
            base.WriteValues(writer);
        }
        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if ((object)prop == SourceTypeProperty)
                            return SourceType;
                        if ((object)prop == TargetTypeProperty)
                            return TargetType;
                        break;
                    }
            }
            return base.GetValue(prop, createDefaultInstance);
        }
        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 10:
                    {
                        if ((object)prop == SourceTypeProperty) { SourceType = (Type)value; return; }
                        if ((object)prop == TargetTypeProperty) { TargetType = (Type)value; return; }
                        break;
                    }
            }
            base.SetValue(prop, value);
        }

        public Type SourceType
        {
            get
            {
                return this._sourceType;
            }
            set
            {
                if ((object)this._sourceType != (object)value)
                {
                    DataObjectImpl.SetValue(this, SourceTypeProperty, value, null, ref this._sourceType);
                }
            }
        }
        public Type TargetType
        {
            get
            {
                return this._targetType;
            }
            set
            {
                if ((object)this._targetType != (object)value)
                {
                    DataObjectImpl.SetValue(this, TargetTypeProperty, value, null, ref this._targetType);
                }
            }
        }
    }


}

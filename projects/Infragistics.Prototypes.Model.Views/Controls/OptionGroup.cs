using System.CodeDom.Compiler;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// A group of options of which one is selected, laid out in one direction.
    /// </summary>
    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public class OptionGroup : TextItemsControl<Option, OptionEventArgs>
    {
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Controls", "OptionGroup", DataTypeKind.Class,
            typeof(OptionGroup), typeof(TextItemsControl<Option, OptionEventArgs>), null, t => new OptionGroup(), LoadTypeMembers, null);

        public static readonly DataProperty OrientationProperty = DataProperty.Create(DataTypeInstance, "Orientation", (DataType)OrientationDataType.Instance,
            Orientation.Vertical, DataPropertyFlags.None);

        private Orientation _orientation = Orientation.Vertical;

        protected override OptionEventArgs CreateItemEventArgs(Option item)
        {
            return new OptionEventArgs(item);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(OrientationProperty);
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteObject(OrientationProperty, _orientation);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            if (prop == OrientationProperty) { return this.Orientation; }
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            if (prop == OrientationProperty) { this.Orientation = (Orientation)value; return; }
            base.SetValue(prop, value);
        }

        /// <summary>
        /// Gets/sets the direction in which the options are laid out.
        /// </summary>
        public Orientation Orientation
        {
            get { return _orientation; }
            set
            {
                if (_orientation != value)
                {
                    DataObjectImpl.SetValue(this, OrientationProperty, value, null, ref _orientation);
                }
            }
        }
    }
}

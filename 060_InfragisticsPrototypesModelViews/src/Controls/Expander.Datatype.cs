/*
 * The type initializer for Expander builds its DataType, which derives from Text, and four
 * property descriptors: Header, Content, Color and IsExpanded. Only IsExpanded gets metadata, a
 * property design description taken from the SR resources.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class Expander
    {
        static Expander()
        {
            Expander.DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "Expander",
                DataTypeKind.Class,
                typeof(Expander),
                typeof(Text),
                null,
                t => new Expander(),
                LoadTypeMembers,
                null);
            Expander.HeaderProperty = DataProperty.Create(DataTypeInstance, "Header", typeof(string), string.Empty, DataPropertyFlags.None);
            // The default value is one Container, created here when the type initializes. It is
            // separate from the new Container each instance receives in Initialize.
            Expander.ContentProperty = DataProperty.Create(DataTypeInstance, "Content", typeof(Container), new Container(), DataPropertyFlags.None);
            Expander.ColorProperty = DataProperty.Create(DataTypeInstance, "Color", Primitives.ColorDataType.Instance, Colors.White, DataPropertyFlags.None);
            Expander.IsExpandedProperty = DataProperty.Create(DataTypeInstance, "IsExpanded", typeof(bool), true, DataPropertyFlags.None);

            // The capacity of one matches the single AddMetadata call below for this descriptor.
            DataObjectImpl.SetMetadataCapacity(Expander.IsExpandedProperty, 1);
            Views.Design.PropertyDesignMetadata tmp_design4 = new Views.Design.PropertyDesignMetadata();
            tmp_design4.Description = SR.Expanded;
            DataObjectImpl.AddMetadata(Expander.IsExpandedProperty, tmp_design4);
        }

        private static void LoadDefault(DataObject obj)
        {
            Expander instance = (Expander)obj;
            instance.Header = "Expander";
        }
    }
}

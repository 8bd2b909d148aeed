/*
 * Gives the serializer and the descriptor-based accessors access to Text. WriteValues emits Text
 * before the Control base values. GetValue and SetValue map the Text descriptor to the property
 * and pass any other descriptor to the base implementation.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    public partial class DropDownCommand
    {
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            writer.WriteString(TextProperty, this._text);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // The name length is a cheap prefilter: "Text" has 4 characters. The descriptor itself
            // is then compared by reference.
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == DropDownCommand.TextProperty)
                    {
                        return this.Text;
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
                    if (prop == DropDownCommand.TextProperty)
                    {
                        // Assigning through the property keeps the equality check and the
                        // validation. A value that is not a string throws InvalidCastException.
                        this.Text = (string)value;
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }
    }
}

/*
 * Connects EditableText to the serializer and to descriptor-based access. WriteValues emits the
 * five fields of this class, then the base Text values. GetValue and SetValue send a DataProperty
 * to the matching property and hand anything unmatched to the base, so inherited properties still
 * resolve.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class EditableText
    {
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Fields are written directly, not through the getters. The order here is the write
            // order, with this class's values ahead of the base class's.
            writer.WriteString(TextProperty, this._text);
            writer.WriteBool(AutoSizeProperty, this._autoSize);
            writer.WriteObject(AlignProperty, this._align);
            writer.WriteBool(MultilineProperty, this._multiline);
            writer.WriteString(WatermarkProperty, this._watermark);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // The switch on name length narrows the candidates before the reference comparison:
            // Text is 4, Align 5, AutoSize 8, and Multiline and Watermark are both 9.
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == EditableText.TextProperty)
                    {
                        return this.Text;
                    }

                    break;
                case 5:
                    if (prop == EditableText.AlignProperty)
                    {
                        return this.Align;
                    }

                    break;
                case 8:
                    if (prop == EditableText.AutoSizeProperty)
                    {
                        return this.AutoSize;
                    }

                    break;
                // Two properties share length 9, so both are checked. A descriptor from another
                // type with a 9-letter name falls through to the base.
                case 9:
                    if (prop == EditableText.MultilineProperty)
                    {
                        return this.Multiline;
                    }
                    else if (prop == EditableText.WatermarkProperty)
                    {
                        return this.Watermark;
                    }

                    break;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            // Same length dispatch as GetValue. Keep both switches in step when a property is
            // added or renamed.
            switch (prop.Name.Length)
            {
                case 4:
                    if (prop == EditableText.TextProperty)
                    {
                        // Assigning through the property keeps the equality check, the validation
                        // and the TextChanged callback.
                        this.Text = (string)value;
                        return;
                    }

                    break;
                case 5:
                    if (prop == EditableText.AlignProperty)
                    {
                        this.Align = (TextAlignment)value;
                        return;
                    }

                    break;
                case 8:
                    if (prop == EditableText.AutoSizeProperty)
                    {
                        // Unboxing a null value to bool throws NullReferenceException, and a value
                        // of another type throws InvalidCastException.
                        this.AutoSize = (bool)value;
                        return;
                    }

                    break;
                case 9:
                    if (prop == EditableText.MultilineProperty)
                    {
                        this.Multiline = (bool)value;
                        return;
                    }
                    else if (prop == EditableText.WatermarkProperty)
                    {
                        this.Watermark = (string)value;
                        return;
                    }

                    break;
            }

            base.SetValue(prop, value);
        }
    }
}

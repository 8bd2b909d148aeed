/*
 * Connects Expander to serialization and to descriptor-based access. WriteValues emits Header,
 * Content, Color and IsExpanded, then the base values. GetValue and SetValue route the four
 * descriptors to their properties and pass any other descriptor to the base implementation.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class Expander
    {
        protected override void WriteValues(IDataPropertyWriter writer)
        {
            // Header and IsExpanded use typed writers. Content goes through WriteDataObject as a
            // nested data object, and Color goes through WriteObject.
            writer.WriteString(HeaderProperty, this._header);
            writer.WriteDataObject(ContentProperty, this._content);
            writer.WriteObject(ColorProperty, this._color);
            writer.WriteBool(IsExpandedProperty, this._isExpanded);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance)
        {
            // The name lengths are Color 5, Header 6, Content 7 and IsExpanded 10. Each length
            // maps to one property here, so each case makes one reference check.
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == Expander.ColorProperty)
                    {
                        return this.Color;
                    }

                    break;
                case 6:
                    if (prop == Expander.HeaderProperty)
                    {
                        return this.Header;
                    }

                    break;
                case 7:
                    if (prop == Expander.ContentProperty)
                    {
                        return this.Content;
                    }

                    break;
                case 10:
                    if (prop == Expander.IsExpandedProperty)
                    {
                        return this.IsExpanded;
                    }

                    break;
            }

            // createDefaultInstance is only forwarded by this base call. The Content getter above
            // returns the field as it is.
            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 5:
                    if (prop == Expander.ColorProperty)
                    {
                        this.Color = (Color)value;
                        return;
                    }

                    break;
                case 6:
                    if (prop == Expander.HeaderProperty)
                    {
                        this.Header = (string)value;
                        return;
                    }

                    break;
                case 7:
                    if (prop == Expander.ContentProperty)
                    {
                        // A value that is not a Container throws InvalidCastException. A null
                        // value casts without error and reaches the setter.
                        this.Content = (Container)value;
                        return;
                    }

                    break;
                case 10:
                    if (prop == Expander.IsExpandedProperty)
                    {
                        this.IsExpanded = (bool)value;
                        return;
                    }

                    break;
            }

            // Reached for any descriptor not matched above, including those declared on base
            // types.
            base.SetValue(prop, value);
        }
    }
}

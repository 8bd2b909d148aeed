/*
 * Registers design-time metadata for the Link control in its static constructor and overrides its
 * default foreground colour. The metadata wires two callbacks: LoadDefault gives a new link
 * starting text and an underline, and RemoveWhenUnselected reports true for links with no text.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Serialization;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using System;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public partial class Link
    {
        protected override Color GetDefaultForeground() => Color.FromArgb(0xff, 0x00, 0x66, 0xCC); // #FF0066CC

        static Link()
        {
            // One slot is reserved before the single AddMetadata call; this entry sets
            // ResizeDirection to None, which Label's entry leaves unset.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ControlDesignMetadata
            {
                Width = double.NaN,
                Height = double.NaN,
                Index = 0,
                Category = ControlCategory.CommonContent,
                LoadDefault = LoadDefault,
                ResizeDirection = ResizeDirections.None,
                RemoveWhenUnselected = RemoveWhenUnselected,
                SearchTerms = 
                {
                    "Hyperlink",
                    "Linkbutton",
                    "Button",
                    "Navigation"
                },
                TextProperty = TextProperty,
                AllowsUnderline = true,
                SupportsResponsive = true
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        /// <summary>
        /// Same rule as Label: returns true when Text is null or empty.
        /// </summary>
        private static bool RemoveWhenUnselected(DataObject obj)
        {
            var link = (Link)obj;
            return string.IsNullOrEmpty(link.Text);
        }

        /// <summary>
        /// Unlike Label, Text is overwritten unconditionally with the literal "link", and underline
        /// is added with |= so any FontStyle flags already set stay on.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var link = (Link)obj;
            link.Text = "link";
            link.FontStyle |= FontStyle.Underline;
        }
    }
}

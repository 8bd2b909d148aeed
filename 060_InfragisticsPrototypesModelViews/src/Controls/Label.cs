/*
 * Registers design-time metadata for the Label control in its static constructor. It adds one
 * control-level entry on the data type and one property-level entry on AlignProperty. The control
 * entry points to two callbacks in this class: one supplies default text and one decides removal
 * when the label is unselected.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Design;
using System;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    public partial class Label
    {
        static Label()
        {
            // Capacity for exactly one entry is reserved before the single AddMetadata call on the
            // data type; AlignProperty follows the same reserve-then-add order.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ControlDesignMetadata
            {
                Width = double.NaN,
                Height = double.NaN,
                Index = 11,
                Category = ControlCategory.CommonContent,
                LoadDefault = LoadDefault,
                RemoveWhenUnselected = RemoveWhenUnselected,
                PreserveHorizontalResizePointsWhenSmall = true,
                SearchTerms = 
                {
                    "Label",
                    "Paragraph",
                    "Content",
                    "Words"
                },
                ControlName = "Text",
                HasHorizontalAutoSize = true,
                HasVerticalAutoSize = true,
                TextProperty = TextProperty,
                HideEnableDisableAllIteractionsAction = true,
                AllowsUnderline = true,
                SupportsResponsive = true
            };
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(AlignProperty, 1);
            var metadata2 = new PropertyDesignMetadata
            {
                Description = SR.TextAlignment,
            };
            DataObjectImpl.AddMetadata(AlignProperty, metadata2);
        }

        /// <summary>
        /// Callback stored in the metadata that returns true when Text is null or empty, so a label
        /// left without text qualifies for removal once it is unselected.
        /// </summary>
        protected static bool RemoveWhenUnselected(DataObject obj)
        {
            var label = (Label)obj;
            return string.IsNullOrEmpty(label.Text);
        }

        /// <summary>
        /// Assigns the localized default only when Text is null or empty, so a label that already
        /// has text keeps it.
        /// </summary>
        private static void LoadDefault(DataObject obj)
        {
            var label = (Label)obj;
            if (string.IsNullOrEmpty(label.Text))
            {
                label.Text = SR.LabelDefaultText;
            }
        }

        /// <summary>
        /// True only while Text still equals the localized default that LoadDefault assigns; any
        /// edit, even to an empty string, makes it false.
        /// </summary>
        public override bool HasDefaultText => this.Text == SR.LabelDefaultText;
    }
}

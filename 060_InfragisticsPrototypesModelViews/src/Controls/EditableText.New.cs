/*
 * Constructor, member registration and per-instance defaults for EditableText. GetDataType returns
 * the shared descriptor built by the type initializer.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class EditableText
    {
        public EditableText()
        {
            this.Initialize();
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            // Six slots hold the five properties plus the TextChanged event, registered in the
            // same order as they are declared.
            collection.Capacity = 6;
            collection.Add(EditableText.TextProperty);
            collection.Add(EditableText.AutoSizeProperty);
            collection.Add(EditableText.AlignProperty);
            collection.Add(EditableText.MultilineProperty);
            collection.Add(EditableText.WatermarkProperty);
            collection.Add(EditableText.TextChangedEvent);
        }

        private void Initialize()
        {
            // Each assignment goes through its setter. Multiline is not set, so it stays false,
            // which matches its declared default. Text and Watermark start as null, so setting
            // them to empty runs validation.
            this.Text = string.Empty;
            this.AutoSize = true;
            this.Align = TextAlignment.Left;
            this.Watermark = string.Empty;
        }

        /// <summary>
        /// Gets the data type for this Data Model object.
        /// </summary>
        /// <returns>The DataType instance, which describes the schema of the object instance.</returns>
        public override DataType GetDataType()
        {
            return EditableText.DataTypeInstance;
        }
    }
}

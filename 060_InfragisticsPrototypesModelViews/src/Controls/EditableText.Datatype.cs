/*
 * The type initializer for EditableText builds its DataType, which derives from Text, plus five
 * property descriptors and the TextChanged event. It then attaches design metadata: a display
 * name, three search terms, hidden from the toolbox, and two callbacks. The callbacks pair up:
 * LoadDefault fills a new control with sample text, and RemoveWhenUnselected reports whether the
 * text is empty. OnTextPropertyChanged links the Text setter to the TextChanged event.
 */
namespace Infragistics.Prototypes.Model.Views.Controls
{
    using System;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Primitives;

    public partial class EditableText
    {
        static EditableText()
        {
            // Created first because every DataProperty.Create and DataEvent.Create call below
            // takes it as its owner.
            EditableText.DataTypeInstance = new DataType(
                "Infragistics.Prototypes.Model.Views.Controls",
                "EditableText",
                DataTypeKind.Class,
                typeof(EditableText),
                typeof(Text),
                null,
                t => new EditableText(),
                LoadTypeMembers,
                null);
            EditableText.TextProperty = DataProperty.Create(DataTypeInstance, "Text", typeof(string), string.Empty, DataPropertyFlags.None);
            EditableText.AutoSizeProperty = DataProperty.Create(DataTypeInstance, "AutoSize", typeof(bool), true, DataPropertyFlags.None);
            EditableText.AlignProperty = DataProperty.Create(DataTypeInstance, "Align", Primitives.TextAlignmentDataType.Instance, TextAlignment.Left, DataPropertyFlags.None);
            EditableText.MultilineProperty = DataProperty.Create(DataTypeInstance, "Multiline", typeof(bool), false, DataPropertyFlags.None);
            EditableText.WatermarkProperty = DataProperty.Create(DataTypeInstance, "Watermark", typeof(string), string.Empty, DataPropertyFlags.None);
            EditableText.TextChangedEvent = DataEvent.Create<EventArgs>(DataTypeInstance, "TextChanged");

            // The capacity of one matches the single AddMetadata call at the end of this
            // initializer.
            DataObjectImpl.SetMetadataCapacity(EditableText.DataTypeInstance, 1);
            DesignMetadata tmp_design = new DesignMetadata();
            tmp_design.Width = Double.NaN;
            tmp_design.Height = Double.NaN;
            tmp_design.LoadDefault = EditableText.LoadDefault;
            tmp_design.RemoveWhenUnselected = EditableText.RemoveWhenUnselected;
            tmp_design.ControlName = "Editable Text";
            DataCollection<string> tmp_searchTerms = tmp_design.SearchTerms;
            tmp_searchTerms.Capacity = 3;
            tmp_searchTerms.Add("Textbox");
            tmp_searchTerms.Add("Text Input");
            tmp_searchTerms.Add("Text Field");
            tmp_design.DisplayInToolbox = false;
            DataObjectImpl.AddMetadata(EditableText.DataTypeInstance, tmp_design);
        }

        /// <summary>
        /// Example: after LoadDefault the text is "Some text", so this returns false. Once the text
        /// is cleared to "" or null, it returns true.
        /// </summary>
        protected static bool RemoveWhenUnselected(DataObject obj)
        {
            EditableText instance = (EditableText)obj;
            return String.IsNullOrEmpty(instance.Text);
        }

        private static void LoadDefault(DataObject obj)
        {
            EditableText instance = (EditableText)obj;
            instance.Text = "Some text";
        }

        /// <summary>
        /// The Text setter passes this as its change callback. Both values are ignored, and the
        /// event is raised with EventArgs.Empty.
        /// </summary>
        private void OnTextPropertyChanged(string oldValue, string newValue)
        {
            Raise(TextChangedEvent, EventArgs.Empty);
        }
    }
}

/*
 * Fills a combo box from newline-separated Balsamiq text, with markup stripped from each line. The
 * first line becomes the hint and every later line becomes an item. The box is then marked open
 * when the state is "up", and an open box gets its bounds rebuilt. The three steps must run in
 * this order: SetIsOpen reads the items AddItems added, and AdjustHeightWhenOpen reads the IsOpen
 * that SetIsOpen set.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// Balsamiq File Name: "com.balsamiq.mockups::ComboBox"
    /// </summary>
    internal class ComboBoxConverter : BalsamiqControlConverter
    {
        private BalsamiqControlProperties _properties;
        private ComboBox _comboBox;

        /// <summary>
        /// Stores the target and properties in fields for the helper methods; the target must be a
        /// ComboBox.
        /// </summary>
        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _comboBox = targetObject as ComboBox;
            _properties = properties;

            AddItems();
            SetIsOpen();
            AdjustHeightWhenOpen();
        }

        private void AddItems()
        {
            bool isFirst = true;

            // Hint should be the default value
            // MarkupExtension should be parsed and only the text should be returned

            foreach (string itemText in _properties.GetSplitText('\n'))
            {
                string text = new MarkupRemover().RemoveAll(itemText);

                if (isFirst)
                {
                    isFirst = false;
                    _comboBox.Hint = text;
                }
                else
                    _comboBox.Items.Add(new Item() { Text = text });
            }
        }

        private void SetIsOpen()
        {
            // For "Pick\nA\nB" with state "up" there are two items, so the box opens. For
            // "Pick\nA" there is only one item, so the box stays closed even when the state is
            // "up".
            _comboBox.IsOpen = _comboBox.Items.Count > 1 && _properties["state"] == "up";
        }

        private void AdjustHeightWhenOpen()
        {
            if (_comboBox.IsOpen)
            {
                var bounds = _comboBox.GetBounds();

                // Keeps the same position and size and passes the extra arguments shown to
                // Bounds.Create.
                _comboBox.SetBounds(Bounds.Create(bounds.Left, bounds.Top, bounds.Width, bounds.Height, 1, int.MaxValue, 1, int.MaxValue, false, true));
            }
        }
    }
}

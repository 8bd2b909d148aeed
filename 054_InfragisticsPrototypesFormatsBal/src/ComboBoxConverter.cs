/*
 * Fills a combo box from newline-separated Balsamiq text with markup removed: the first line
 * becomes the hint and each later line an item. The open state is computed only after the items
 * exist. An open box then has its bounds re-created with extra size arguments.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using ComboBox = Infragistics.Prototypes.Model.Views.Controls.ComboBox;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  internal class ComboBoxConverter : BalsamiqControlConverter
  {
    #region Private Fields
    private BalsamiqControlProperties _properties;
    private ComboBox _comboBox;
    #endregion

    #region Public Methods
    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      this._comboBox = targetObject as ComboBox;
      this._properties = properties;
      this.AddItems();
      this.SetIsOpen();
      this.AdjustHeightWhenOpen();
    }
    #endregion

    #region Private Methods
    private void AddItems()
    {
      var first = true;

      foreach (var text in this._properties.GetSplitText('\n'))
      {
        var txt = new MarkupRemover().RemoveAll(text);
        if (first)
        {
          first = false;
          this._comboBox.Hint = txt;
        }
        else
        {
          this._comboBox.Items.Add(new Item {Text = txt});
        }
      }
    }

    private void SetIsOpen()
    {
      // Opening needs "state" to be "up" and at least two items, so "Pick\nA\nB" opens and
      // "Pick\nA" stays closed.
      this._comboBox.IsOpen = this._comboBox.Items.Count > 1 && this._properties["state"] == "up";
    }

    private void AdjustHeightWhenOpen()
    {
      if (this._comboBox.IsOpen)
      {
        var bounds = this._comboBox.GetBounds();
        // Position and size are passed unchanged, together with the additional Bounds.Create
        // arguments.
        this._comboBox.SetBounds(Bounds.Create(bounds.Left, bounds.Top, bounds.Width, bounds.Height, 1, int.MaxValue, 1, int.MaxValue, false, true));
      }
    }
    #endregion
  }
}

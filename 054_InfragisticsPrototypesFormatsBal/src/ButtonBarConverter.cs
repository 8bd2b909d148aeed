/*
 * Turns a Balsamiq button bar into a row of buttons inside a group, one for each entry of the
 * split text. AddButtons must run before SetButtonSizes. SetButtonSizes reads the first child's
 * font and pairs the i-th child with the i-th measured text, so the children are expected to be
 * exactly these buttons in order. Last, the selected index is highlighted.
 */
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views;
using Color = Infragistics.Prototypes.Model.Views.Primitives.Color;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  internal class ButtonBarConverter : BalsamiqControlConverter
  {
    #region Private Fields
    private BalsamiqControlProperties _properties;
    private Group _group;
    private readonly CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();
    #endregion

    #region Public Methods
    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      this._group = targetObject as Group;
      this._properties = properties;
      this.AddButtons();
      this.SetButtonSizes();
      this.SetSelectedIndex(int.Parse(properties["selectedIndex"], CultureInfo.InvariantCulture));
    }
    #endregion

    #region Private Methods
    private void AddButtons()
    {
      foreach (var text in this._properties.TextSplit)
      {
        var button = new Button();
        new TextPropertySetter(button, this._properties).SetProperties(text);
        this._group.Children.Add(button);
      }
    }

    private void SetButtonSizes()
    {
      // First() throws on an empty group, so the text must yield at least one entry.
      var sizes = this.CalculateButtonSizes(this._group.Children.First() as Button).ToList();
      double sum = sizes.Sum(b => b.Width);

      var position = 0;
      var bounds = this._group.GetBounds();

      var i = 0;
      foreach (Button button in this._group.Children)
      {
        // Widths are shares of the group width in proportion to text width, truncated to int:
        // width 200 with text widths 30 and 10 gives 150 and 50. Each next button starts one unit
        // before the previous one ends, so here the second starts at 149 and neighbouring borders
        // overlap.
        button.SetBounds(Bounds.Create(position, 0, (int)(bounds.Width * sizes[i].Width / sum),
          bounds.Height));
        position += button.GetBounds().Width - 1;
        i++;
      }
    }

    private IEnumerable<Dimensions> CalculateButtonSizes(Button button)
    {
      return this._properties.TextSplit.Select(text => this._characterWidthMapper.Measure(text, button.FontFamily, button.FontStyle, button.FontSize));
    }

    private void SetSelectedIndex(int selectedIndex)
    {
      // An out-of-range index such as -1 leaves every button unhighlighted, while a non-numeric
      // "selectedIndex" has already made int.Parse throw.
      if (selectedIndex >= 0 && selectedIndex < this._group.Children.Count)
      {
        ((Button)this._group.Children[selectedIndex]).Background = Color.FromArgb(255, 159, 197, 248);
      }
    }
    #endregion
  }
}

/*
 * Builds an alert dialog inside a group from Balsamiq text: a rounded background filling the
 * group, a title and a message from the first two lines, and up to two buttons from the
 * comma-separated third line. ConvertAndAssign adds the background first, then SetText appends the
 * labels and buttons, and only then does SetButtonsBounds place the buttons. The button properties
 * find buttons by child position, so they rely on the background, title and message sitting at
 * indexes 0, 1 and 2.
 */
using System;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Label = Infragistics.Prototypes.Model.Views.Controls.Label;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
  internal class AlertConverter : BalsamiqControlConverter
  {
    #region Private Fields
    CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();
    #endregion

    #region Private Constants
    private const int ContentMargin = 10;
    private const int BetweenButtonsMargin = 8;
    private const int ButtonHeight = 40;
    private const int TitleHeight = 20;
    #endregion

    #region Private Fields
    /// <summary>
    /// Set by each ConvertAndAssign call and shared by every helper; _bounds is read before any
    /// child is added.
    /// </summary>
    private Group _group;
    private Bounds _bounds;
    #endregion

    #region Private Properties
    private Button FirstButton
    {
      get { return this._group.Children.Count <= 3 ? null : this._group.Children[3] as Button; }
    }

    private Button SecondButton
    {
      get { return this._group.Children.Count <= 4 ? null : this._group.Children[4] as Button; }
    }

    /// <summary>
    /// Counts the children after the background, title and message, which is 1 or 2 when a third
    /// text line exists and 0 otherwise.
    /// </summary>
    private int NumberOfButtons
    {
      get
      { 
        return Math.Max(0, this._group.Children.Count - 3);
      }
    }
    #endregion

    #region Public Methods
    public override void ConvertAndAssign(Model.Views.Control targetObject, BalsamiqControlProperties properties)
    {
      this._group = targetObject as Group;
      this._bounds = this._group.GetBounds();
      var background = new Rectangle();
      background.SetBounds(Bounds.Create(0, 0, this._bounds.Width, this._bounds.Height));
      background.CornerRadius = new CornerRadius(13);
      this._group.Add(background);
      
      this.SetText(properties);
      this.SetButtonsBounds();
    }
    #endregion

    #region Private Methods
    private void SetText(BalsamiqControlProperties properties)
    {
      var splitText = properties.GetSplitText('\n');

      if (splitText.Length > 0)
      {
        this.AddTitle(splitText[0]);
      }
      if (splitText.Length > 1)
      {
        this.AddText(splitText[1]);
      }
      if (splitText.Length > 2)
      {
        var buttonTexts = splitText[2].Split(',');
        this.AddFirstButton(buttonTexts[0]);
        if (buttonTexts.Length > 1)
        {
          var text = buttonTexts[1];
          // Only one leading space is dropped, so "OK, Cancel" gives "OK" and "Cancel"; the first
          // label is used as is.
          this.AddSecondButton(text.Length > 0 && text[0] == ' ' ? text.Substring(1) : text);
        }
      }
    }

    private void AddTitle(string title)
    {
      var label = new Label
      {
        Text = title,
        FontSize = 14,
        Align = TextAlignment.Center
      };
      this._group.Add(label);
      // The label starts 10 from the top-left and is 20 narrower than the group, e.g. 280 wide in
      // a 300-wide alert.
      label.SetBounds(Bounds.Create(ContentMargin, ContentMargin, this._bounds.Width - TitleHeight, TitleHeight));
    }

    private void AddText(string text)
    {
      var label = new Label
      {
        Text = new MarkupRemover().RemoveAll(text),
        FontSize = 12,
        Align = TextAlignment.Center
      };
      this._group.Add(label);
      // Placed at y 30, directly below the 20-high title that starts at y 10.
      label.SetBounds(Bounds.Create(ContentMargin, 30, this._bounds.Width - TitleHeight, TitleHeight));
    }

    private void AddFirstButton(string text)
    {
      var button = new Button {Text = text};
      this._group.Add(button);
    }

    private void AddSecondButton(string text)
    {
      var button = new Button {Text = text};
      this._group.Add(button);
    }

    private void SetButtonsBounds()
    {
      if (this.NumberOfButtons == 0)
      {
        return;
      }
      // Buttons are 40 high and end 10 above the bottom, so in a 200-high alert y is 150.
      var y = this._bounds.Height - ContentMargin - ButtonHeight;
      if (this.NumberOfButtons == 1)
      {
        // A single button is centred on its measured text width and then made 6 wider; width 300
        // and text width 40 give x 130 and width 46.
        var dimensions = this._characterWidthMapper.Measure(this.FirstButton.Text,
          this.FirstButton.FontFamily, this.FirstButton.FontStyle, this.FirstButton.FontSize);
        this.FirstButton.SetBounds(Bounds.Create((this._bounds.Width - dimensions.Width)/2,
          y, dimensions.Width + 6, ButtonHeight));
      }
      else
      {
        // Two buttons share what is left after both side margins and the 8 gap: for width 300 each
        // is 136 wide, the first at x 10 and the second at 150 + 4 = 154, which ends 10 from the
        // right.
        var width = (this._bounds.Width - 2*ContentMargin - BetweenButtonsMargin)/2;
        this.FirstButton.SetBounds(Bounds.Create(ContentMargin, y, width,
          ButtonHeight));
        this.SecondButton.SetBounds(Bounds.Create(this._bounds.Width/2 + BetweenButtonsMargin/2,
          this._bounds.Height - ContentMargin - ButtonHeight, width,
          ButtonHeight));
      }
    }
    #endregion
  }
}

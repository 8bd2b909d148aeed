/*
 * Turns a Balsamiq alert into a group of shapes: a rounded border over the whole group, a title
 * label, a body label, and up to two buttons taken from the control's text. ConvertAndAssign adds
 * the border first, then SetText adds the labels and buttons, and only then does SetButtonsBounds
 * lay the buttons out along the bottom edge. The button properties find buttons by child index:
 * border at 0, title at 1, body at 2, buttons at 3 and 4. That holds when the group starts empty,
 * and because buttons are only added when both title and body lines exist.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    internal class AlertConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Measures the caption of a lone button so that button can be sized to its text.
        /// </summary>
        private CharacterWidthMapper _characterWidthMapper = new CharacterWidthMapper();

        private const int ContentMargin = 10;
        private const int BetweenButtonsMargin = 8;
        private const int ButtonHeight = 40;
        /// <summary>
        /// Also used as the amount taken off the group width for label widths.
        /// </summary>
        private const int TitleHeight = 20;

        private Group _group;
        private Bounds _bounds;

        #region Properties

        private Button FirstButton
        {
            get
            {
                // Index 3 is the first child after the border, title and body.
                if (_group.Children.Count > 3)
                    return _group.Children[3] as Button;
                return null;
            }
        }

        private Button SecondButton
        {
            get
            {
                if (_group.Children.Count > 4)
                    return _group.Children[4] as Button;
                return null;
            }
        }

        private int NumberOfButtons
        {
            // Every child past the first three counts as a button; for example, 5 children give 2
            // buttons, and fewer than 3 give 0.
            get { return Math.Max(0, _group.Children.Count - 3); }
        }

        #endregion

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            // Expects a Group; any other control makes this null and the next line throws.
            _group = targetObject as Group;
            _bounds = _group.GetBounds();

            Rectangle border = new Rectangle();
            border.SetBounds(Bounds.Create(0, 0, _bounds.Width, _bounds.Height));
            border.CornerRadius = new CornerRadius(13);

            // Added before any label or button, so the border takes child index 0, which the
            // button properties depend on.
            _group.Add(border);

            SetText(properties);
            // Must run after SetText, because it reads the buttons that SetText adds.
            SetButtonsBounds();
        }

        #region Text

        private void SetText(BalsamiqControlProperties properties)
        {
            string[] textLines = properties.GetSplitText('\n');

            if (textLines.Length > 0)
                AddTitle(textLines[0]);

            if (textLines.Length > 1)
                AddText(textLines[1]);

            if (textLines.Length > 2)
            {
                string[] buttonsTexts = textLines[2].Split(',');

                AddFirstButton(buttonsTexts[0]);

                if (buttonsTexts.Length > 1)
                {
                    string text = buttonsTexts[1];
                    // Removes only one leading space, so "OK, Cancel" gives the captions "OK" and
                    // "Cancel".
                    AddSecondButton(text.Length > 0 && text[0] == ' ' ? text.Substring(1) : text);
                }
            }
        }

        private void AddTitle(string title)
        {
            Label titleLabel = new Label() { Text = title, FontSize = 14, Align = TextAlignment.Left };

            _group.Add(titleLabel);
            // Puts the title at (10,10) with a height of 20; for a 300-wide group it is 280 wide.
            titleLabel.SetBounds(Bounds.Create(ContentMargin, ContentMargin, _bounds.Width - TitleHeight, TitleHeight));
        }

        private void AddText(string text)
        {
            // Markup is stripped from the body only; the title is kept as written.
            Label textLabel = new Label() { Text = new MarkupRemover().RemoveAll(text), FontSize = 12, Align = TextAlignment.Left };

            _group.Add(textLabel);
            // Top 30 is directly under the title, which spans from 10 to 30.
            textLabel.SetBounds(Bounds.Create(ContentMargin, 30, _bounds.Width - TitleHeight, TitleHeight));
        }

        private void AddFirstButton(string text)
        {
            Button button = new Button() { Text = text };

            _group.Add(button);
        }

        private void AddSecondButton(string text)
        {
            Button button = new Button() { Text = text };

            _group.Add(button);
        }

        #endregion

        #region Positions

        private void SetButtonsBounds()
        {
            if (NumberOfButtons == 0)
                return;

            // For a group 150 high, buttons start at 150 - 10 - 40 = 100.
            int buttonTop = _bounds.Height - ContentMargin - ButtonHeight;
            
            if (NumberOfButtons == 1)
            {
                Size buttonSize = _characterWidthMapper.Measure(FirstButton.Text, 
                                                                FirstButton.FontFamily, 
                                                                FirstButton.FontStyle,
                                                                FirstButton.FontSize);

                // For a 300-wide group and a caption measuring 40, this gives x = 130 and width
                // 46.
                FirstButton.SetBounds(Bounds.Create((_bounds.Width - (int)buttonSize.Width) / 2, 
                                                    buttonTop, 
                                                    (int)buttonSize.Width + 6, 
                                                    ButtonHeight));
            }
            else
            {
                // For a 300-wide group, the width is (300 - 20 - 8) / 2 = 136. The first button
                // then spans 10 to 146 and the second spans 154 to 290, leaving 10 on each side
                // and 8 between them.
                int buttonWidth = (_bounds.Width - ContentMargin * 2 - BetweenButtonsMargin) / 2;

                FirstButton.SetBounds(Bounds.Create(ContentMargin, buttonTop, buttonWidth, ButtonHeight));
                SecondButton.SetBounds(Bounds.Create(_bounds.Width / 2 + BetweenButtonsMargin / 2 , _bounds.Height - ContentMargin - ButtonHeight, buttonWidth, ButtonHeight)); 
            }
        }

        #endregion

    }
}

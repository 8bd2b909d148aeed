/*
 * Fills a Group with a fixed row of toolbar shapes. First comes a rectangle with a two-pixel
 * border that covers the whole group, then icons, one combo box and two "|" label separators, laid
 * out left to right. ConvertAndAssign stores the group, its bounds, the icon width and the control
 * height in fields. The three Add helpers read those fields, so they only work after it has set
 * them. Each helper takes the current x, places its item 2 pixels further right and returns the
 * item's right edge, which becomes the x for the next call.
 */
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;

namespace Infragistics.Prototypes.Formats.Balsamiq
{
    /// <summary>
    /// This is the FormattingToolbarConverter class.
    /// </summary>
    internal class FormattingToolbarConverter : BalsamiqControlConverter
    {
		
	
#region Members
        private const int StandardWidth = 250;
        private const int ComboBoxWidthRatio = 2;
        private const int SpaceBetweenIcons = 2;
        private const int SpaceBetweenSeparators = 2;
        private const int TopMargin = 5;
        private Group _group;
        private Bounds _bounds;
        private int _iconWidth;
        private int _controlHeight;
		
#endregion //Members

#region Methods

#region Public

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _group = targetObject as Group;
            _bounds = _group.GetBounds();
            _iconWidth = _bounds.Height;
            // Controls are 10 shorter than the group and sit at TopMargin 5, so a group 30 high
            // gives items 20 high.
            _controlHeight = _bounds.Height - 10;
            // Icons are 18 wide once the group is at least 250 wide; narrower groups scale that
            // linearly, so a width of 125 gives (int)(18 * 0.5) = 9.
            _iconWidth = _bounds.Width >= StandardWidth ? 18 : (int)(18 * (_bounds.Width / 250d));
			
            var rect = new Rectangle {Thickness = new System.Windows.Thickness(2)};
            rect.SetBounds(Bounds.Create(0,0, _bounds.Width, _bounds.Height));
            _group.Children.Add(rect); 

            var nextPosition = 0;
            nextPosition = AddIcon("bold", nextPosition);
            nextPosition = AddIcon("italic", nextPosition);
            nextPosition = AddIcon("underline", nextPosition);
            nextPosition = AddIcon("strikethrough", nextPosition);
            nextPosition = AddDropdown(nextPosition);
            nextPosition = AddIcon("bullets", nextPosition);
            nextPosition = AddIcon("numeric bullets", nextPosition);
            nextPosition = AddSeparator(nextPosition);
            nextPosition = AddIcon("undo", nextPosition);
            nextPosition = AddIcon("redo", nextPosition);
            nextPosition = AddSeparator(nextPosition);
            nextPosition = AddIcon("image", nextPosition);
            AddIcon("happy smiley", nextPosition);
        }
        #endregion

        #region Private
        private int AddDropdown(int current)
        {
            var combobox = new ComboBox();
            // The combo box spans two icon widths, and its right edge is returned so the next icon
            // follows after another 2-pixel gap.
            combobox.SetBounds(Bounds.Create(current + 2, TopMargin, _iconWidth * 2, _controlHeight));
            _group.Children.Add(combobox);
            return current + 2 + (_iconWidth * 2);
        }

        private int AddSeparator(int current)
        {
            var separator = new Label { Text = "|" };
            separator.FontSize = 20;
            // A separator is 3 wide, starts at y 1 and is 6 shorter than the group, so it advances
            // the position by 5 in all.
            separator.SetBounds(Bounds.Create(current + 2, 1, 3, _bounds.Height - 6));
            _group.Add(separator);
            return current + 2 + 3;
        }

        private int AddIcon(string iconName, int position)
        {
            var icon = new Icon { CatalogId = iconName };
            icon.SetBounds(Bounds.Create(position + 2, TopMargin, _iconWidth, _controlHeight));
            _group.Children.Add(icon);  
            return position + 2 + (_iconWidth);
        }

        #endregion //Private

#endregion //Methods

    }
}

/*
 * HatchBrush is a Brush carrying a hatch style plus foreground and background colors as settable
 * properties. Color is a class, so both color properties are null until assigned. The brush
 * shares, rather than copies, whatever Color object it is given, so later byte changes on that
 * object show through here.
 */
namespace System.Drawing.Drawing2D
{
    public class HatchBrush : Brush
    {
        internal HatchBrush(HatchStyle hatchstyle, Color foreColor, Color backColor)
        {
        }

        private HatchStyle _hatchStyle;

        internal HatchStyle HatchStyle
        {
            get
            {
                return _hatchStyle;
            }
            set
            {
                _hatchStyle = value;
            }
        }

        private Color _backgroundColor;

        internal Color BackgroundColor
        {
            get
            {
                return _backgroundColor;
            }
            set
            {
                _backgroundColor = value;
            }
        }

        private Color _foreColor;

        internal Color ForegroundColor
        {
            get
            {
                return _foreColor;
            }
            set
            {
                _foreColor = value;
            }
        }
    }
}

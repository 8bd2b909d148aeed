/*
 * A watermarked text box that withholds the Left and Right arrow keys from its base key-down
 * handling and is drawn with its base control's style.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    [TemplateVisualState(Name = "TextStates", GroupName = "Empty")]
    [TemplateVisualState(Name = "TextStates", GroupName = "NonEmpty")]
    public class ExtendedTextBox : WatermarkedTextBox
    {
        public ExtendedTextBox()
        {
            // Points the style lookup at WatermarkedTextBox, so this subclass reuses that template
            // and needs no style of its own.
            DefaultStyleKey = typeof(WatermarkedTextBox);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.Key != Key.Left && e.Key != Key.Right)
            {
                base.OnKeyDown(e);
            }
        }
    }
}

/*
 * Splits Text into runs of plain text and bracketed shortcuts for its template to render
 * differently. Each bracketed part such as "[Ctrl+S]" becomes an item with the brackets removed
 * and IsShortcut set, and everything between brackets becomes a plain item. The item list is set
 * as the control's DataContext when the template is applied.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Text.RegularExpressions;

namespace Infragistics.Prototypes.Controls
{   
    public class ShortcutTextBlock : Control 
    {
		public static readonly DependencyProperty TextProperty = 
			DependencyProperty.Register ( "Text", typeof(string), typeof(ShortcutTextBlock), new PropertyMetadata ((string)null));

		public ShortcutTextBlock()
		{
			this.DefaultStyleKey = typeof(ShortcutTextBlock);
		}

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

	    public override void OnApplyTemplate()
	    {
            // Items are built only when the template is applied; a null Text is treated as
            // empty.
            this.DataContext = TransformTextToItems();
	    }

        private List<ShortcutTextBlockItem> TransformTextToItems()
        {
            // The capturing group makes Split keep each bracketed part as its own element; the
            // lazy ".*?" stops at the first closing bracket, so "[a][b]" yields two shortcuts.
            Regex rx = new Regex(@"(\[.*?\])");
            Regex isShortcut = new Regex(@"(\[)(.*?)(\])");
            // Example: "Press [Ctrl+S] to save" splits into "Press ", "[Ctrl+S]" and " to save".
            // Split also returns empty strings where a bracket starts or ends the text, and these
            // become empty plain items.
            string[] splitString = rx.Split(this.Text ?? string.Empty);
            List<ShortcutTextBlockItem> shortcutTextBlockItems = new List<ShortcutTextBlockItem>();

            foreach(string split in splitString)
            {
                Match shortcut = isShortcut.Match(split);
                 
                // Group 2 is the text between the brackets, so "[Ctrl+S]" becomes the item
                // ("Ctrl+S", true); a part with no match is kept as written.
                shortcutTextBlockItems.Add(new ShortcutTextBlockItem(){ Text = !shortcut.Success ? split : shortcut.Groups[2].ToString(), IsShortcut = shortcut.Success });
            }

            return shortcutTextBlockItems;
        }

        public class ShortcutTextBlockItem
        {
            public string Text { get; set;}
            public bool IsShortcut { get; set; }
        }
     }
}

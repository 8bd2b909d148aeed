/*
 * Implements the clipboard abstraction by forwarding each member directly to the static
 * System.Windows.Clipboard class, with no state, caching or argument checks of its own.
 */
using System.Windows;

namespace Infragistics.Prototypes.Services.Impl
{
	/// <summary>
	/// A default implementation of the <see cref="INativeClipboardServices"/> interface.
	/// </summary>
    public class ClipboardServices : INativeClipboardServices
    {
        public bool ContainsText
        {
            get { return  Clipboard.ContainsText(); }
        }

        public void SetText(string text)
        {
            // The text is passed on unchanged, so empty or null input is handled by
            // Clipboard.SetText.
            Clipboard.SetText(text);
        }

        public string GetText()
        {
            return Clipboard.GetText();
        }
    }

}

/*
 * Text access to the platform clipboard, where SetText and GetText catch any exception and log it
 * instead of passing it to the caller.
 */
using System;
using System.Windows;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Silverlight implementation
    /// </summary>
    public class ClipboardServices : INativeClipboardServices
    {
        private static readonly Infragistics.UX.Logging.ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(ClipboardServices));

        public Boolean ContainsText
        {
            get { return Clipboard.ContainsText(); }
        }

        public void SetText( String text )
        {
            try
            {
                Clipboard.SetText( text );
            }
            catch( Exception ex )
            {
                _Log.Error( ex, "Unable to copy text to clipboard");
            }
            
        }

        public String GetText()
        {
            try
            {
                return Clipboard.GetText();
            }
            catch( Exception ex )
            {
                _Log.Error( ex, "Unable to get text from clipboard" );
                // A failed read returns an empty string, so callers cannot tell it apart from an
                // empty clipboard.
                return String.Empty;
            }
            
        }
    
    }
}

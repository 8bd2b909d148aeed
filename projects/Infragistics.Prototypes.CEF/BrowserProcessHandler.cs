/*
 * Browser process handler that overrides nothing, keeping CEF's default behaviour.
 */
using Xilium.CefGlue;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.CEF
{
    public class BrowserProcessHandler : CefBrowserProcessHandler
    {
    }
}

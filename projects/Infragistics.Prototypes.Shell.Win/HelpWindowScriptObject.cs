/*
 * Is marked ComVisible so COM callers can reach its public methods; it passes a first-time-intro
 * setting string unchanged to SilverlightInterface and answers IsHelpWindow with true.
 */
namespace Infragistics.Prototypes.Shell.Win
{
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    [ComVisible(true)]
    public class HelpWindowScriptObject
    {
        readonly SilverlightInterface _toSilverlight;

        public HelpWindowScriptObject(SilverlightInterface toSilverlight)
        {
            _toSilverlight = toSilverlight;
        }

        public void DontShowFirstTimeIntroChanged(string value)
        {
            _toSilverlight.DontShowFirstTimeIntroAgain(value);
        }

        public bool IsHelpWindow()
        {
            return true;
        }
    }
}

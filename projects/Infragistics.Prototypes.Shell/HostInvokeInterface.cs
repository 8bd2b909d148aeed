/*
 * Receives string calls from the host and applies them to the shell. Only the "Config" call has an
 * effect: its key and value arguments switch one user profile display option and then save the
 * profile. Any other call is ignored, and Dispatch returns 0 in every case.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell
{
    public class HostInvokeInterface
    {
        private const string ConfigCall = "Config";

        private const string ShowHighlightOption = "showHighlight";
        private const string ShowAnnotationsOption = "showAnnotations";
        private readonly IShellServices _shellServices;

        public HostInvokeInterface(IShellServices shellServices)
        {
            _shellServices = shellServices;
        }

        public int Dispatch(string call, string[] arguments)
        {
            if(call == ConfigCall)
            {
                // Config needs exactly two arguments, key first and value second, and any other
                // count fails this contract check.
                DataContract.Requires(arguments.Length == 2);
                Config(arguments[0], arguments[1]);
            }

            return 0;
        }

        private void Config(string key, string value)
        {
            var profile = _shellServices.EnvironmentServices.GetProfile();

            // A key that matches neither option changes nothing and does not save the profile.
            if(ShowHighlightOption == key)
            {
                profile.HighlightInteractions = GetBool(value);
                _shellServices.EnvironmentServices.SaveProfile();
            }
            else if (ShowAnnotationsOption == key)
            {
                profile.ShowNotes = GetBool(value);
                _shellServices.EnvironmentServices.SaveProfile();
            }
        }

        private bool GetBool(string value)
        {
            // bool.Parse accepts "true" or "false" in any case, with surrounding whitespace
            // allowed; any other text throws FormatException, and null throws
            // ArgumentNullException.
            return bool.Parse(value);
        }
    }
}

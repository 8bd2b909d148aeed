using Infragistics.Models.Data;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// The object provided by the Deployer when running inside Indigo. This object handles incomming call from the 
    /// web browser container into the silverlight app.
    /// </summary>
    public class HostInvokeInterface
    {
        const string ConfigCall = "Config";
        const string ShowHighlightOption = "showHighlight";
        const string ShowAnnotationsOption = "showAnnotations";

        readonly IShellServices _shellServices;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="shellServices"></param>
        public HostInvokeInterface( IShellServices shellServices )
        {
            _shellServices = shellServices;
        }

        /// <summary>
        /// Handles calls into the framework
        /// </summary>
        /// <param name="call">The name of the function.</param>
        /// <param name="arguments">The set of arguments provided by the JavaScript calling side.</param>
        /// <returns>The integer value to be returned to the caller (this is a JavascriptSafeInt type on the other side)</returns>
        public int Dispatch( string call, string[] arguments )
        {
            // Unknown calls are ignored and still return 0.
            if (call == ConfigCall)
            {
                // Config takes exactly a key and a value; any other argument count breaks this
                // contract.
                DataContract.Requires(arguments.Length == 2);
                Config( arguments[0], arguments[1] );
            }

            return 0;
        }

        void Config( string key, string value )
        {
            // Unrecognised keys change nothing.
            if (ShowHighlightOption == key)
            {
                _shellServices.EnvironmentServices.Profile.HighlightInteractions = GetBool( value );
            }

            if (ShowAnnotationsOption == key)
            {
                _shellServices.EnvironmentServices.Profile.ShowNotes = GetBool( value );
            }
        }

        bool GetBool( string value )
        {
            // Accepts only "true" or "false" in any letter case; any other text throws a
            // FormatException back toward the caller.
            return bool.Parse( value );
        }
    }
}

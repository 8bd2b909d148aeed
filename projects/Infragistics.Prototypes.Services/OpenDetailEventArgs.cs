using System;

using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Holds the data for a request to open a detail of a file, with an argument string that is
    /// passed through unchanged.
    /// </summary>
    public class OpenDetailEventArgs : EventArgs
    {
        private readonly File _file;
        private readonly string _arguments;

        public OpenDetailEventArgs(File file, string arguments)
        {
            _file = file;
            _arguments = arguments;
        }

        public File File
        {
            get 
            { 
                return _file; 
            }
        }

        public string Arguments
        {
            get
            {
                return _arguments;
            }
        }
    }
}

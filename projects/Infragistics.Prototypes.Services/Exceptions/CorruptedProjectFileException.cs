/*
 * Wraps an inner exception, reusing its message, and records projectFile; a null inner exception
 * throws when Message is read.
 */
using System;

namespace Infragistics.Prototypes.Services.Exceptions
{
    public class CorruptedProjectFileException : Exception
    {
        public CorruptedProjectFileException(string projectFile, Exception innerException)
            : base(innerException.Message, innerException)
        {
            this.ProjectFile = projectFile;
        }

        public string ProjectFile { get; set; }
    }
}

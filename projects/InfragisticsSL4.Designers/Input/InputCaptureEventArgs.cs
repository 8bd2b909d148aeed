using System;
using Infragistics.Designers.Tools;
namespace Infragistics.Designers.Input
{
    /// <summary>
    /// This event is fired from the IInputServices to notify that input is being captured
    /// </summary>
    public class InputCaptureEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="tool">The tool that is capturing input</param>
        public InputCaptureEventArgs( Tool tool )
        {
            // Private setter, so the capturing tool is fixed once the arguments are created.
            Tool = tool;
        }
        /// <summary>
        /// The tool that is capturing the input
        /// </summary>
        public Tool Tool { get; private set; }
    }
}

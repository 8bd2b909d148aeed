namespace Infragistics.Prototypes.Services
{
    using System;

    /// <summary>
    /// Clipboard services provide methods for programmatically getting and setting text, images, 
    /// and other data to the operating system's clipboard.Because the OS clipboard is a shared resource,
    /// you should be aware of the behavior requirements on the part of Prototyping Platform clients which use
    /// the services on this interface. Note that these services are only available with Full Trust execution
    /// </summary>
    public interface INativeClipboardServices
    {
        /// <summary>
        /// Gets a value indicating whether a text data format is available in the OS clipboard.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [contains text]; otherwise, <c>false</c>.
        /// </value>
        bool ContainsText { get; }

        /// <summary>
        /// Places the specified text on the OS clipboard
        /// </summary>
        /// <param name="text">The text.</param>
        void SetText(String text);

        /// <summary>
        /// Retrieves a text data format from the OS Clipboard and returns the data as a string
        /// </summary>
        /// <returns></returns>
        string GetText();
    }
}

namespace Infragistics.Prototypes.Services
{
    using Infragistics.Models.Data;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Windows;

    /// <summary>
    /// Defines a standard, common interface for components that support loading a <see cref="DataObject" />, representing a document, from their format.
    /// </summary>
    public interface IFormat
    {
        /// <summary>
        /// Determines if the provided value can be intepruted by the format.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        Boolean Supports(string value);

        /// <summary>
        /// Loads a document from the given string.
        /// </summary>
        /// <param name="value">The document string.</param>
        /// <param name="viewSize">Size of the view.</param>
        /// <returns></returns>
        DataCollection<DataObject> LoadFromString(string value, Size viewSize);

        /// <summary>
        /// Loads a document from a given file.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="viewSize">Size of the view</param>
        /// <returns></returns>
        DataCollection<DataObject> LoadFromFile(string fileName, Size viewSize);
    }
}

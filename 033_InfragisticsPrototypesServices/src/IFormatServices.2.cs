namespace Infragistics.Prototypes.Services
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides services to support a variety of formats used during development with Indigo Studio.
    /// </summary>
    public interface IFormatServices
    {
        /// <summary>
        /// Registers the specified format with the repository.
        /// </summary>
        /// <param name="format">The format.</param>
        void Register(IFormat format);

        /// <summary>
        /// Returns all formats that support a given string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        IEnumerable<IFormat> GetMatching(string value);
    }
}

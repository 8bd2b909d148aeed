using System;
using System.Collections.Generic;


namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides services to access pluggable formats
    /// </summary>
    public interface IFormatServices
    {
        /// <summary>
        /// Formats are registered once and then matched against a value by GetMatching.
        /// </summary>
        void Register(IFormat format);

        /// <summary>
        /// The result may hold several formats, or none.
        /// </summary>
        IEnumerable<IFormat> GetMatching(String value);
    }
}

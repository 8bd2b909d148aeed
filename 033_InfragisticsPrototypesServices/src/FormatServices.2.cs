/*
 * Keeps formats in registration order and returns those whose Supports accepts a given value.
 */
namespace Infragistics.Prototypes.Services
{
    using System.Collections.Generic;
    using System.Linq;

    public class FormatServices : IFormatServices
    {
        private readonly List<IFormat> _formats;

        public FormatServices()
        {
            this._formats = new List<IFormat>();
        }

        public void Register(IFormat format)
        {
            this._formats.Add(format);
        }

        public IEnumerable<IFormat> GetMatching(string value)
        {
            // Lazy: Supports runs during enumeration, over the list as it is at that time.
            return this._formats.Where(format => format.Supports(value));
        }
    }
}

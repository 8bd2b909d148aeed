/*
 * Collects IFormat instances in the order they are registered and returns those whose Supports
 * accepts a value.
 */
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Prototypes.Services
{
    public class FormatServices : IFormatServices
    {
        private readonly List<IFormat> _formats;

        public FormatServices()
        {
            _formats = new List<IFormat>();
        }

        public void Register(IFormat format)
        {
           _formats.Add(format);
        }

        public IEnumerable<IFormat> GetMatching(string value)
        {
            // The filter is lazy. Each enumeration calls Supports again and sees any formats
            // registered after this call.
            return _formats.Where(format => format.Supports(value));
        }
    }
}

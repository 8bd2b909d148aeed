/*
 * A plain object-to-object Dictionary type that adds no members.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Extensions
{
    public class Map : Dictionary<object, object>
    {

    }
}

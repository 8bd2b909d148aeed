/*
 * Contract for objects that expose a GuidDataRef through a read-only property.
 */
using System.Linq.Expressions;
using CALTADEX.JSON;

namespace CALTADEX.Data
{
    public interface IGuidReferenceContainer
    {
        GuidDataRef GuidDataRef { get; }
    }

}

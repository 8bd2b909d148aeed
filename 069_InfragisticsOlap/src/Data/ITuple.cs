/*
 * Contract for a tuple: its member collection plus a settable IsTotal flag.
 */
namespace Infragistics.Olap.Data
{
    public interface ITuple
    {
        OlapElementCollection<IMember> Members { get; }
        bool IsTotal { get; set; }

    }
}

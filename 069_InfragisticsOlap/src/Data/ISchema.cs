/*
 * Contract for a schema that exposes its cubes as an OLAP element collection.
 */
namespace Infragistics.Olap.Data
{
    public interface ISchema
    {
        OlapElementCollection<ICube> Cubes { get; }

    }
}

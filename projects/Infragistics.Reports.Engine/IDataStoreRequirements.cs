/*
 * Contract that exposes the array of data store requirements an implementer needs.
 */
namespace Infragistics.Reports.Engine
{
    internal interface IDataStoreRequirements
    {
        DataStoreRequirement[] GetDataRequirements();
    }
}

/*
 * Contract for writing a report data source's required fields to a stream and reading the stored
 * records back as an enumerable.
 */
namespace Infragistics.Reports.Engine.Data
{
    using System.Collections;
    using System.Collections.Generic;
    using IO = System.IO;

    internal interface IDataSerializer
    {
        void Serialize(IO.Stream targetStream, IReportDataSource reportDataSource, ICollection<string> requiredFields);

        IEnumerable Deserialize(IO.Stream serializedData);
    }
}

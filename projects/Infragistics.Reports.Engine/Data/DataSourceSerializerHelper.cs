using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Reports.Engine.Data
{
    /// <summary>
    /// Provides helper methods for serialization/deserialization of the report data.
    /// </summary>
    internal static class DataSourceSerializerHelper
    {
        /// <summary>
        /// Serializes specified report data source.
        /// </summary>
        /// <param name="targetStream">Stream to write data source data.</param>
        /// <param name="reportDataSource">Data source to serialize.</param>
        /// <param name="requiredFields">Collection of fileds that need to be serialized.</param>
        public static void Serialize(Stream targetStream, IReportDataSource reportDataSource,
                                     ICollection<string> requiredFields)
        {
            DataContract.NotNull(targetStream, "targetStream");
            DataContract.NotNull(targetStream, "reportDataSource");

            // only one serializer is used (EnumerableDataSourceSerializer)
            EnumerableDataSourceSerializer enumSerializer = new EnumerableDataSourceSerializer();
            enumSerializer.Serialize(targetStream, reportDataSource, requiredFields);
        }

        /// <summary>
        /// Deserializes the specified serialized data source.
        /// </summary>
        /// <param name="serializedDataSource">A byte array that represents the serialized data source.</param>
        /// <returns>A deserialized data source.</returns>
        public static IEnumerable Deserialize(byte[] serializedDataSource)
        {
            DataContract.NotNull(serializedDataSource, "serializedDataSource");

            EnumerableDataSourceSerializer enumSerializer = new EnumerableDataSourceSerializer();
            using (MemoryStream ms = new MemoryStream(serializedDataSource))
            {
                // The stream is disposed once Deserialize returns, so the serializer must finish
                // reading before then.
                return enumSerializer.Deserialize(ms);
            }
        }

        /// <summary>
        /// Deserializes the specified data source file.
        /// </summary>
        /// <param name="dataSourceFileName">Name of the report data source file.</param>
        /// <returns>A deserialized data source.</returns>
        public static IEnumerable Deserialize(string dataSourceFileName)
        {
            DataContract.NotNull(dataSourceFileName, "dataSourceFileName");

            EnumerableDataSourceSerializer enumSerializer = new EnumerableDataSourceSerializer();
            // Opened read-only with shared read so other readers of the file are not blocked.
            using (FileStream fs = new FileStream(dataSourceFileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return enumSerializer.Deserialize(fs);
            }
        }

        /// <summary>
        /// Gets the data source file as array of bytes.
        /// </summary>
        /// <param name="dataSourceFileName">Name of the data source file.</param>
        /// <returns>Data source file as array of bytes.</returns>
        public static byte[] GetDataSourceAsArray(string dataSourceFileName)
        {
            DataContract.NotNull(dataSourceFileName, "dataSourceFileName");

            using (FileStream fileStream = new FileStream(dataSourceFileName,
                FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The file is copied in 16 KB chunks; Read may return fewer bytes than asked, so
                // only the count read is written each time.
                int bufferSize = 16 * 1024;
                byte[] buffer = new byte[bufferSize];
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    int read;
                    while ((read = fileStream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        memoryStream.Write(buffer, 0, read);
                    }
                    // An empty file gives an empty array.
                    return memoryStream.ToArray();
                }
            }
        }
    }
}

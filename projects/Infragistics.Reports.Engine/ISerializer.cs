namespace Infragistics.Reports.Engine
{
    using System.IO;

    /// <summary>
    /// Writes a value of the report session to a stream of the report storage and reads it back.
    /// </summary>
    internal interface ISerializer<T>
    {
        void Serialize(Stream serializationStream, T value);

        T Deserialize(Stream serializationStream);
    }
}

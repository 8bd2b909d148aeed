namespace Infragistics.Reports
{
    using System.Runtime.Serialization;

    /// <summary>
    /// How badly an <see cref="EngineError"/> hurts the processing, from a warning up to a fatal error.
    /// </summary>
    [DataContract]
    public enum ErrorSeverity
    {
        [EnumMember] Warning,
        [EnumMember] Error,
        [EnumMember] Critical,
        [EnumMember] Unrecoverable,
        [EnumMember] Fatal
    }
}

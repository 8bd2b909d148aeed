namespace Infragistics.Prototypes.Services.Events
{
    /// <summary>
    /// What a delete operation removed, as reported by DeleteEndedEventArgs.
    /// </summary>
    public enum DeleteType
    {
        File,
        Files,
        Folders,
        ProjectAction
    }
}

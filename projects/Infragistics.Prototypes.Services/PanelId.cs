namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// The shell panel a document browser or an open-detail view belongs to.
    /// </summary>
    public enum PanelId
    {
        ProjectHome,
        TabBar,
        Documents,
        Dockable,
        Export,
        Shares,
        PreviousProject
    }
}

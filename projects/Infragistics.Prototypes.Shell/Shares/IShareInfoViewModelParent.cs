namespace Infragistics.Prototypes.Shell.Shares
{
    /// <summary>
    /// The view model that holds a list of share view models (ManageSharesViewModel, DownloadFromCommunityViewModel).
    /// </summary>
    public interface IShareInfoViewModelParent
    {
    }
}

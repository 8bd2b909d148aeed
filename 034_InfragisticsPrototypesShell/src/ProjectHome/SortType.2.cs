/*
 * Lists sort orders for project items; None is last, so default(SortType) is ByName, not None.
 */
#region Using directives.
using Infragistics.Prototypes.Utilities;
using Infragistics.Prototypes.Shell.Services.WebClient.ProtoBin.ResponseModels;
#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    #region using directives

    #endregion // using directives

    #region SortType type

    public enum SortType
    {
        ByName,
        ByRecentlyChanged,
        None
    }

    #endregion    // SortType type
}

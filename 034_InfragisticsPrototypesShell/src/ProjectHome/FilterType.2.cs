/*
 * Lists the filter choices for project items: one value named All and three named after item
 * kinds, with no explicit numbers, so they run from 0 to 3.
 */
#region Using directives.
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Shell;
using Infragistics.Prototypes.Shell.Dialogs;
using Infragistics.Prototypes.Shell.Services;
using Infragistics.Prototypes.Shell.Utilities;
using Infragistics.Prototypes.Utilities;
using Infragistics.Services;
using System.Windows.Threading;
using Infragistics.Prototypes.Shell.Services.WebClient;
using Infragistics.Prototypes.Shell.Services.WebClient.ProtoBin.ResponseModels;
using Infragistics.Prototypes.Shell.Services.Serialization;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Activation.Commands;
using System.Windows;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Shell.Services.Storage;
#endregion

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    #region using directives

    #endregion // using directives

    #region FilterType type

    public enum FilterType
    {
        /// <summary>
        /// All is value 0, so default(FilterType) and an unassigned field of this type both select
        /// All.
        /// </summary>
        All,
        Screen,
        Storyboard,
        /// <summary>
        /// CustomControl is value 3; FacetType has no member of this name, and its third kind is
        /// ScreenPart instead.
        /// </summary>
        CustomControl
    }

    #endregion    // FilterType type
}

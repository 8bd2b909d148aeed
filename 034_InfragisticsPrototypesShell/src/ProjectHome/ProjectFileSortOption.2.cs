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
using System;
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

    #region ProjectFileSortOption type

    /// <summary>
    /// The file sort option
    /// </summary>
    public enum ProjectFileSortOption
    {
        /// <summary>
        /// None
        /// </summary>
        None,
        /// <summary>
        /// By Type
        /// </summary>
        ByType,
        /// <summary>
        /// By Modified date
        /// </summary>
        ByModifiedDate,
        /// <summary>
        /// By name
        /// </summary>
        ByName
    }

    #endregion    // ProjectFileSortOption type
}

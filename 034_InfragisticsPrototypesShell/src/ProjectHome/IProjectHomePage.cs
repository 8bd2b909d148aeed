/*
 * Describes a project home page that holds its view model and parent tab control, reports whether
 * it is active and visible, and offers Unbind.
 */
#region Using Directives

using System.Windows.Controls;
using Infragistics.Prototypes.Shell.Services;
using System.Windows.Threading;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Services;
using System.Windows;
using Infragistics.UX.Logging;
using Facet = Infragistics.Prototypes.Shell.Services.WebClient.ProtoBin.ResponseModels.Facet;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.Services.Update;
using WorkspaceService = Infragistics.ServicesImpl.WorkspaceService;
#endregion // Using Directives

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    /// <summary>
    /// Defines the shell project page interface
    /// </summary>
    public interface IProjectHomePage
    {
        /// <summary>
        /// Gets or sets the project homepage view model
        /// </summary>
        ProjectHomepageViewModel ProjectHomepageViewModel { get; set; }
        /// <summary>
        /// Same name and type as ITabControlDataContext.ParentTabControl, but this interface does
        /// not inherit that one.
        /// </summary>
        ExtendedTabControl ParentTabControl { get; set; }
        /// <summary>
        /// Settable here, whereas ITabControlDataContext exposes IsActive read-only and changes it
        /// through Activate and Deactivate.
        /// </summary>
        bool IsActive { get; set; }
        bool IsVisible { get; }

        void Unbind();
    }
}

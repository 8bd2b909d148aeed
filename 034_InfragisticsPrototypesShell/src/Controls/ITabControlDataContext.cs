using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.Prototypes.Extensions.Commands;
using System.Windows;
using Infragistics.UX.Logging;
using Infragistics.Models.Injection;
using Infragistics.Models.Data;
using EnumValue = Infragistics.Models.Metadata.EnumValue;
using KnownTypes = Infragistics.Models.Metadata.KnownTypes;

namespace Infragistics.Prototypes.Shell.Controls
{
    /// <summary>
    /// Implements an interface that must be inherited by any DataContext that is to be used in the <see cref="ExtendedTabControl"/>
    /// </summary>
    public interface ITabControlDataContext : IEditableHeader
    {
        /// <summary>
        /// Gets or sets the tab item associated with the current VM / DataContext
        /// </summary>
        ExtendedTabItem TabItem { get; set; }

        /// <summary>
        /// Gets or sets the parent tab control associated with the current VM / DataContext
        /// </summary>
        ExtendedTabControl ParentTabControl { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current tab instance is active
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets or sets a value for the close command
        /// </summary>
        RelayCommand CloseCommand { get; set; }

        /// <summary>
        /// Close all open tabs command delegate
        /// </summary>
        void CloseAll();

        /// <summary>
        /// Close all but the current tab command delegate
        /// </summary>
        void CloseAllButThis();

        /// <summary>
        /// Sets the edit mode to true for the current tab instance
        /// </summary>
        void Rename();

        /// <summary>
        /// Sets <see cref="ITabControlDataContext.IsActive"/> to true for the current tab instance
        /// </summary>
        void Activate();

        /// <summary>
        /// Sets <see cref="ITabControlDataContext.IsActive"/> to false for the current tab instance
        /// </summary>
        /// <returns>true when the current tab was successfully deactivated; false otherwise.</returns>
        bool Deactivate();
    }
}

/*
 * Code-behind for the project home toolbar. It keeps the new-design popup and its toggle button in
 * step, and rebuilds the share and export drop-down actions from the current selection and the
 * view model's two share flags. Prepare stores the services, prepares the panel and view model,
 * subscribes to view-model changes and seeds the actions with an empty selection. Unbind undoes
 * the subscriptions and clears the DataContext. The last selection is kept so that a change to a
 * share flag can rebuild the actions without new input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.ApplicationMenu;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeToolBar : UserControl
    {
        public const int PopupHorizontalOffset = 1;

        private IShellServices _services;
        /// <summary>
        /// Holds the selection last passed to UpdateActions, replayed when a share flag changes.
        /// </summary>
        private IEnumerable<ProjectFileViewModel> _lastSelection;

        public ProjectHomeToolBar()
        {
            this.InitializeComponent();
            // Attached here and detached in Unbind, so a toolbar that has been unbound no longer
            // reacts to dismissal.
            this.NewDesignDismissibleContent.Dismiss += this.OnDismissed;
        }

        /// <summary>
        /// Returns null when the DataContext is unset or of another type.
        /// </summary>
        internal ProjectHomeToolBarViewModel ProjectHomeToolBarViewModel { get { return this.DataContext as ProjectHomeToolBarViewModel; } }

        public void OnNewDesign(object sender, RoutedEventArgs routedEventArgs)
        {
            // IsChecked is nullable, so both null and false close the menu.
            if (this.NewDesignButton.IsChecked == true)
            {
                this.OpenNewDesignContextualMenu();
            }
            else
            {
                this.CloseNewDesignContextualMenu();
            }
        }

        public void Unbind()
        {
            // Cancel the contextual popup if it is open
            this.NewDesignPopup.IsOpen = false;
            this.NewDesignButton.IsChecked = false;
            this.NewDesignDismissibleContent.Dismiss -= this.OnDismissed;
            if (this.ProjectHomeToolBarViewModel != null)
            {
                // This must run before DataContext is cleared, because afterwards the getter
                // returns null and the handler could no longer be removed.
                this.ProjectHomeToolBarViewModel.PropertyChanged -= this.ProjectHomeToolBarViewModelPropertyChanged;
            }
            this.DataContext = null;
        }

        /// <summary>
        /// Share and export actions are rebuilt from scratch on every call. The selection is
        /// enumerated several times, so a lazy sequence is evaluated again on each pass.
        /// </summary>
        public void UpdateActions(IEnumerable<ProjectFileViewModel> selection)
        {
            this._lastSelection = selection;

            this.ShareDropDown.AlternativeActions.Clear();

            // If any item is a screen or screen part, all four alternatives are offered. Example:
            // a selection of only screen parts gets ShareSelectedScreenpartLibraryAction as the
            // main action, and one containing any screen gets ShareSelectedAction.
            if (selection.Any(v => v.IsScreen || v.IsScreenPart))
            {
                this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.SharePrototypeAction);
                this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ShareScreenpartLibraryAction);
                this.ShareDropDown.AlternativeActions.Add(DropDownAction.BuildSeparator());
                this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ManageSharesAction);

                if (selection.All(x => !x.IsScreen))
                {
                    this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.ShareSelectedScreenpartLibraryAction;
                }
                else
                {
                    this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.ShareSelectedAction;
                }
            }
            else
            {
                // With no screens or parts selected, sharing the prototype is the main action
                // unless prototype sharing is disabled and library sharing is enabled. Only in
                // that case does sharing the library become the main action, with manage shares as
                // the sole alternative.
                if (this.ProjectHomeToolBarViewModel.IsSharePrototypeEnabled || !this.ProjectHomeToolBarViewModel.IsShareScreenpartLibraryEnabled)
                {
                    this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ShareScreenpartLibraryAction);
                    this.ShareDropDown.AlternativeActions.Add(DropDownAction.BuildSeparator());
                    this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ManageSharesAction);

                    this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.SharePrototypeAction;
                }
                else
                {
                    this.ShareDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ManageSharesAction);

                    this.ShareDropDown.MainAction = this.ProjectHomeToolBarViewModel.ShareScreenpartLibraryAction;
                }
            }

            // Example: a non-empty selection makes export-selected the main action with export-all
            // as its alternative, and an empty one makes export-all the main action with no
            // alternatives.
            if (selection.Any())
            {
                this.ExportDropDown.AlternativeActions.Clear();
                this.ExportDropDown.AlternativeActions.Add(this.ProjectHomeToolBarViewModel.ExportAllAction);
                this.ExportDropDown.MainAction = this.ProjectHomeToolBarViewModel.ExportSelectedAction;
            }
            else
            {
                this.ExportDropDown.AlternativeActions.Clear();
                this.ExportDropDown.MainAction = this.ProjectHomeToolBarViewModel.ExportAllAction;
            }
        }

        public void OpenNewDesignContextualMenu()
        {
            this.NewDesignPopup.IsOpen = true;
            this.NewDesignButton.IsChecked = true;
        }

        /// <summary>
        /// The services are stored before Loaded reads them for the tooltip. The empty array gives
        /// the drop-downs their no-selection layout and also gives _lastSelection a value for later
        /// replays.
        /// </summary>
        internal void Prepare(IShellServices services)
        {
            this._services = services;

            this.NewDesignPanel.Prepare(services, true);
            if (this.ProjectHomeToolBarViewModel != null)
            {
                this.ProjectHomeToolBarViewModel.Prepare(services);
                this.ProjectHomeToolBarViewModel.PropertyChanged += this.ProjectHomeToolBarViewModelPropertyChanged;
            }
            this.UpdateActions(new ProjectFileViewModel[0]);
        }

        /// <summary>
        /// Only the two share flags affect the layout, so other property changes are ignored.
        /// </summary>
        private void ProjectHomeToolBarViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "IsShareScreenpartLibraryEnabled":
                case "IsSharePrototypeEnabled":
                    this.UpdateActions(this._lastSelection);
                    break;
            }
        }

        #region Popup managment

        private void NewDesignPopupOpened(object sender, EventArgs e)
        {
            // Focusing the first item is queued on the dispatcher to run later, instead of running
            // inside the Opened handler itself.
            Deployment.Current.Dispatcher.BeginInvoke(() => 
                {
                    this.NewDesignPanel.FocusOnFirstItem();
                });
        }

        private void ProjectHomeToolBarLoaded(object sender, RoutedEventArgs e)
        {
            // If Prepare has not run yet, the tooltip keeps its existing content.
            if (this._services != null)
            {
                this.NewDesignTooltip.Content = string.Format(
                    SR.ShortcutTooltip_NewDesign, 
                    this._services.EnvironmentServices.ActionManager.ShortcutActionToString(ShortcutAction.NewPrototype));
            }
        }

        private void OnDismissed(object sender, EventArgs e)
        {
            this.CloseNewDesignContextualMenu();
        }


        /// <summary>
        /// The popup and the toggle are always changed together so that the button's checked state
        /// matches whether the popup is open. Dismissal and a design click both route here.
        /// </summary>
        private void CloseNewDesignContextualMenu()
        {
            this.NewDesignPopup.IsOpen = false;
            this.NewDesignButton.IsChecked = false;
        }

        private void OnDesignClick(object sender, EventArgs e)
        {
            this.CloseNewDesignContextualMenu();
        }
        #endregion Popup managment
    }
}

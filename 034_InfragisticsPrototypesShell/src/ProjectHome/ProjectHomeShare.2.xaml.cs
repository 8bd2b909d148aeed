/*
 * Runs the share-project dialog. ShowDialog first gathers the files to share. If there are none
 * and no screen design is being shared, it shows either a storyboard warning or the missing-home
 * dialog and stops. Otherwise it builds the view model, sizes and wires the dialog, and shows it.
 * The click and text handlers then keep the view model's password, the share and clear buttons,
 * and the selected start file in step with the controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class ProjectHomeShare
    {
        /// <summary>
        /// The view model's resize delegate reads this field when it is invoked, so it points at
        /// the dialog built in the latest ShowDialog call.
        /// </summary>
        private static ProjectHomeShare _Instance;

        public ProjectHomeShare()
        {
            InitializeComponent();

            HasCloseButton = true;
        }

        private ProjectHomeShareViewModel ViewModel
        {
            get
            {
                // ShowDialog sets DataContext at construction, so the cast holds for dialogs made
                // there.
                return (ProjectHomeShareViewModel)DataContext;
            }
        }

        public static void ShowDialog (ProjectHomepageViewModel homepageViewModel,
                                       Services.IShellServices shellServices,
                                       bool shareAll,
                                       Model.Ide.OpenItem designToShare = null)
        {
            IEnumerable<ProjectFileViewModel> files = ProjectHomeShareViewModel.GetFileViewModels(shareAll, homepageViewModel);
            if (!files.Any())
            {
                // When the item being shared is a screen, an empty file list does not stop the
                // dialog.
                if (designToShare == null || !designToShare.File.IsScreen)
                {
                    // A storyboard among the filtered files picks the "can't share storyboards"
                    // notice over the missing-home dialog.
                    ProjectFileViewModel first = homepageViewModel.ProjectHomeFilesViewModel.FilteredProjectFiles.FirstOrDefault(pf => pf.IsStoryboard);
                    if (first != null)
                    {
                        shellServices.NotificationServices.Show(NotificationType.Inform, SR.ShareProject_CantShareStoryboardsWarning, x => { });
                    }
                    else
                    {
                        MissingHomeInfoDialog.ShowDialog();
                    }
                    return;
                }                
            }

            _Instance = new ProjectHomeShare
            {
                DataContext = new ProjectHomeShareViewModel(homepageViewModel, shellServices, shareAll, designToShare, delegate
                                                                                                                            {

                                                                                                                                // Whenever the view model invokes this delegate, it
                                                                                                                                // narrows the dialog from its starting 720 to 500.
                                                                                                                                _Instance.RootVisual.Width = 500;

                                                                                                                            })
            };
            _Instance.RootVisual.Width = 720;
            // This is wired after construction, so selection changes only reach
            // FilesSelectionChanged for dialogs opened through ShowDialog.
            _Instance.ProjectFiles.FilesWithoutStates.SelectionChanged += _Instance.FilesSelectionChanged;
            _Instance.Show();
        }

        protected override void OnOpened()
        {
            base.OnOpened();
            Password.Focus();
        }

        private void FilesSelectionChanged (object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectionChanged();
            // The share button is only managed here when MissingHome is true; otherwise its state
            // is left alone.
            if (!ViewModel.MissingHome)
            {
                return;
            }

            // For example, with zero files selected, the button is disabled.
            ShareButton.IsEnabled = ProjectFiles.FilesWithoutStates.SelectedItems.Count > 0;
        }

        private void CancelClick (object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        private void CopyToClipboardClick (object sender, System.Windows.RoutedEventArgs e)
        {
            // The text copied is the hyperlink's Content converted to a string.
            System.Windows.Clipboard.SetText(ConfirmHTMLHyperlink.Content.ToString());
            CopiedFeedbackStoryboard.Begin();
        }

        private void NoPasswordClick (object sender, System.Windows.RoutedEventArgs e)
        {
            // If the box held text, this raises TextChanged, which clears ViewModel.Password and
            // disables ClearPassword.
            Password.Text = string.Empty;
        }

        private void PasswordTextChanged (object sender, TextChangedEventArgs e)
        {
            ViewModel.Password = Password.Text;
            ClearPassword.IsEnabled = !string.IsNullOrEmpty(Password.Text);
        }

        private void ProjectHomeFilesLoaded (object sender, System.Windows.RoutedEventArgs e)
        {
            // The file whose content equals StartCandidate is preselected. Setting SelectedItem
            // raises SelectionChanged, which updates the view model through the handler attached
            // in ShowDialog.
            ProjectFileViewModel selectedFile = ViewModel.StartScreenCandidateFiles.FilteredProjectFiles.FirstOrDefault(f => f.File.Content == ViewModel.StartCandidate);
            if (selectedFile != null)
            {
                ProjectFiles.FilesWithoutStates.SelectedItem = selectedFile;
            }
            // Renaming is turned off for every listed file in this dialog.
            ViewModel.StartScreenCandidateFiles.FilteredProjectFiles.ForEach(f => f.IsRenamable = false);
        }

        private void HelpShareClick (object sender, System.Windows.RoutedEventArgs e)
        {
            HyperlinkLoader.Open(new Uri(SR.ShareProject_OwnServerShareRadio_HelpLink));
        }
    }
}

/*
 * Watches clipboard pastes in the view designer and, when items come from another document, shows
 * a tip on the design surface that points the user to screen parts. The constructor subscribes to
 * ItemsPasted, and each paste goes through a chain of checks before a notice is built: there must
 * be pasted items and an open project, the project must not be for loose files, the tip must be
 * enabled in the profile, responsive mode must be off, the project must have no screen part file
 * yet, and the feature must be supported. At most one notice is tracked at a time. A new notice
 * replaces the old one, and dismissing or disposing removes it and clears the field. Dispose
 * unsubscribes from the clipboard service.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Extensions.Commands;

using Notices = Infragistics.Prototypes.Documents.Views.Services.Notices;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Documents.Views.Services.Notices
{
    public class PasteScreenPartInviteMonitor : IDisposable
    {
        private readonly ViewDesignerServices _services;
        private readonly ViewClipboardServices _clipboardServices;
        /// <summary>
        /// Handle of the notice now shown, or null. It is kept so that a later paste, a dismissal
        /// or Dispose can remove it from the shell.
        /// </summary>
        private IDesignerNotice _createScreenPartInviteNotice;

        public PasteScreenPartInviteMonitor(ViewDesignerServices services, ViewClipboardServices clipboardServices)
        {
            _services = services;
            _clipboardServices = clipboardServices;
            _clipboardServices.ItemsPasted += OnItemsPasted;
        }

        public void Dispose()
        {
            _clipboardServices.ItemsPasted -= OnItemsPasted;
            TryRemoveNotice();
        }

        private void OnItemsPasted(object sender, ClipboardEventArgs e)
        {
            TryShowCopyPasteNotice(e.PastedObjects, e.ComesFromSameDocument);
        }

        private void TryShowCopyPasteNotice(IList<DataObject> selected, bool comesFromSameDocument)
        {
            // A null or empty paste gives nothing to anchor the notice to, so no tip is shown.
            if (selected == null || selected.Count == 0)
                return;

            var services = _services;
            if (services.Project == null)
                return;

            // The profile is fetched once and captured by the dismiss command, so the opt-out is
            // written to this same object before SaveProfile runs.
            var profile = _services.ProfileServices.GetProfile();
            // Every condition must hold. For example, a paste from the same document, or into a
            // project that already has a screen part file, shows nothing.
            if (!comesFromSameDocument &&
                !services.Project.IsForLooseFiles &&
                profile.ShowCopyPasteCrossScreenTips &&
                !services.ResponsiveServices.IsResponsiveEnabled &&
                !services.Project.EnumerateFiles().Any(f => f.IsScreenPart) &&
                Features.SupportsScreenParts() &&
                profile.ShowCopyPasteCrossScreenTips)
            {
                // Removes any earlier tip so repeated cross-document pastes don't stack several
                // notices.
                TryRemoveNotice();

                var content = new Notices.ViewDesignerNoticeExtendedViewModel()
                {
                    Description = SR.CopyPasteCrossScreenTipDescription,
                    CheckBoxText = SR.CopyPasteCrossScreenTipCheckBoxText,
                    OkButton = SR.CopyPasteCrossScreenTipOkButtonText.ToUpper(),
                    Ok = new DelegateCommand(() =>
                    {
                        // Ok only opens the Screen Parts toolbox. It does not itself call
                        // TryRemoveNotice.
                        services.ViewDesignerShellServices.ShowToolbox(ToolboxId.ScreenParts);
                    }),
                    Image = new BitmapImage(new Uri(SR.CopyPasteCrossScreenTipImageUri, UriKind.Relative))
                };

                var viewModel = new DesignerSurfaceNoticeViewModel
                {
                    Title = SR.CopyPasteCrossScreenTipTitle,
                    ShowCloseButton = true,
                    Severity = NoticeSeverity.Tip,
                    DismissOnInteraction = true,
                    RelativeTo = selected.Count > 1 ? services.SelectionServices.MultipleSelectionAdorner : _services.ToVisual(selected[0]),
                    Content = content,
                    OnDismiss = new DelegateCommand(() =>
                    {
                        // A checked box turns the profile flag off and saves it, so later pastes
                        // fail the profile condition and show no tip.
                        if (content.CheckBoxIsChecked)
                        {
                            profile.ShowCopyPasteCrossScreenTips = false;
                            _services.ProfileServices.SaveProfile();
                        }

                        TryRemoveNotice();
                    })
                };

                _createScreenPartInviteNotice = services.ViewDesignerShellServices.AddNotice(
                    NotificationArea.Surface, viewModel);
            }
        }

        /// <summary>
        /// Does nothing when no notice is tracked, so Dispose, dismissal and new pastes can all
        /// call it in any order.
        /// </summary>
        private void TryRemoveNotice()
        {
            if (_createScreenPartInviteNotice != null)
            {
                _services.ViewDesignerShellServices.RemoveNotice(_createScreenPartInviteNotice);
                _createScreenPartInviteNotice = null;
            }
        }
    }
}

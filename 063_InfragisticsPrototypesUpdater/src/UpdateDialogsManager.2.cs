using System;
using System.Linq;
using System.Threading;
using Infragistics.Prototypes.Updater.Controls;

namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// An implementation of a dialogs manager for application updates that includes showing and hiding busy indicators
    /// and showing dialogs for different states of updates. 
    /// </summary>
    public class UpdateDialogsManager : IUpdateDialogsManager
    {       
        readonly SynchronizationContext _context;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDialogsManager"/> class.
        /// </summary>
        public UpdateDialogsManager()
            : this(UISynchronizationContext.Current)
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateDialogsManager"/> class.
        /// </summary>
        /// <param name="context">The synchronization context to use to send callbacks.</param>
        public UpdateDialogsManager(SynchronizationContext context)
        {
            // Every dialog and busy-state change is marshalled through this context, so the
            // context must not be null.
            _context = context;
        }

        /// <summary>
        /// Invoke a user-defined method that will show a busy indicator with the specified status.
        /// </summary>
        /// <param name="busyIndicatorStatus">The current busy indicator status.</param>
        public void StartBusyIndicator(string busyIndicatorStatus)
        {
            // UpdaterStateService.ActiveInstance must already exist when the context runs this.
            _context.Invoke(()=>
                {
                    UpdaterStateService.ActiveInstance.IsBusy = true;
                    UpdaterStateService.ActiveInstance.BusyText = busyIndicatorStatus;
                });
        }
        
        /// <summary>
        /// Invoke a user-defined method that will stop and hide a busy indicator.
        /// </summary>
        public void StopBusyIndicator()
        {
            _context.Invoke(()=> UpdaterStateService.ActiveInstance.IsBusy = false);
        }

        /// <summary>
        /// Invoke a user-defined method that will show a dialog that there is no updates.
        /// </summary>
        public void ShowNoUpdateAvailableDialog()
        {
            _context.Invoke(()=>InfoDialog.Show(SR.NoUpdatesFound_Detail1, SR.NoUpdatesFound_Detail2, SR.NoUpdatesFound_Ok));
        }

        /// <summary>
        /// Invoke a user-defined method that will show a dialog of the server not being available.
        /// </summary>
        public void ShowConnectionErrorDialog()
        {
            _context.Invoke(()=>InfoDialog.Show(SR.ConnectivityError_Detail1, SR.ConnectivityError_Detail2, SR.ConnectivityError_Ok));
        }

        /// <summary>
        /// Invoke a user-defined method that will show a dialog of an invalid hash.
        /// </summary>
        public void ShowInvalidHashDialog()
        {
            _context.Invoke(()=>InfoDialog.Show(SR.UpdateError_Detail1, SR.UpdateError_Detail2, SR.UpdateError_Ok));
        }

        /// <summary>
        /// Invoke a user-defined method that will show a dialog of updates found.
        /// </summary>
        /// <param name="updateExperience">The specific updates experience.</param>
        /// <param name="latestVersions">The latest versions.</param>
        /// <param name="callback">The callback to execute after the dialog is closed.</param>
        public void ShowUpdateAvailableDialog(UpdateExperience updateExperience, System.Collections.Generic.IEnumerable<UpdateItem> latestVersions, Action<YesNoResultEventArgs> callback)
        {
            
            _context.Invoke(()=>
                {
                    // At most five items are listed. With 7 items, the first 5 are shown followed
                    // by " and more changes". With exactly 5, no tail is added.
                    var latestVersionsCount = latestVersions.Count <UpdateItem>();
                    var tail = latestVersionsCount > 5 ? " and more changes" : string.Empty;
                    int count = latestVersionsCount < 5 ? latestVersionsCount : 5;
                    var sb= new System.Text.StringBuilder();
                    
                    for (int  i= 0; i < count; i++)
                    {
                        var version = latestVersions.ElementAt(i);
                        // Null items still use up one of the five slots but add no line.
                        if (version != null)
                            sb.AppendLine(string.Format("{0}\t- {1}", version.Title, version.Description));
                    }

                    var m = sb.ToString();

                    if (updateExperience == UpdateExperience.UpdateToV2)
                    {
                        YesNoDialog.Show(SR.UpdateToV2Relaunch, (SR.UpdateToV2Url),
                          SR.UpdateFounds_DownloadAndUpdatev2,
                          SR.UpdateFounds_Cancelv2,
                          result=>
                          {
                              callback(result);
                          });
                    }
                    else
                    {
                        // The item list plus the tail become argument {0} of the confirm text.
                        YesNoDialog.Show(string.Format(SR.Updater_UpdateReadyToInstallConfirm,
                                           m + " " + tail), SR.UpdateFounds_AfterDownload,
                          SR.UpdateFounds_DownloadAndUpdate,
                          SR.UpdateFounds_Cancel,
                          result=>
                          {
                              callback(result);
                          });
                    }
                });
        }
        
        /// <summary>
        /// Invoke a user-defined method that will show a dialog of update being ready to install.
        /// </summary>
        /// <param name="updateExperience">The specific updates experience.</param>
        /// <param name="callback">The callback.</param>
        public void ShowUpdateReadyDialog(UpdateExperience updateExperience, System.Action<YesNoResultEventArgs> callback)
        {
            _context.Invoke(()=> 
            {
                // In the Normal experience there are two buttons. Otherwise the No text is empty
                // and Relaunch text appears on both header and Yes.
                YesNoDialog.Show(
                    updateExperience==UpdateExperience.Normal?SR.Updater_ApplyUpdatesAndRelaunch:SR.Updater_CloseIndigo, 
                    updateExperience == UpdateExperience.Normal ? SR.Updater_CloseIndigo:SR.Updater_RelaunchIndigo, 
                    updateExperience==UpdateExperience.Normal?SR.Updater_RelaunchToApplyUpdates:SR.Updater_RelaunchIndigo,
                    updateExperience == UpdateExperience.Normal ? SR.Updater_RelaunchIndigo : string.Empty, 
                    callback);
            });
                    
        }
    }
}

/*
 * Runs the "lite" promotion as a startup task: it loads the promotion markup asynchronously,
 * parses it into a dialog and decides, from the status the promotion services report, whether to
 * show that dialog now or finish straight away. The async continuation hops back to the UI thread
 * before touching any element. Every path ends in End, which publishes the built dialog (if any)
 * and raises Ended. The dialog is cached in _dialog, so a later Execute only re-shows it and does
 * not reload or re-register the promotion.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Shell.Promotion
{
    public class StartupLitePromotion : IStartupTask
    {
        private const string PromotionId = "lite";

        public StartupLitePromotion(IPromotionServices services, IShellServices shellServices)
        {
            _services = services;
            _shellServices = shellServices;
        }

        public void Execute()
        {
            // A dialog built on an earlier run is shown again as it is, with no fresh status
            // check.
            if (_dialog != null)
            {
                _dialog.Show();
            }
            else
            {
                _services
                    .LoadPromotiontAsync(PromotionId)
                    .ContinueWith(x =>
                    {
                        // The continuation may run on a worker thread, and XAML parsing and the
                        // dialog must be created on the UI thread, so all handling is marshalled
                        // there.
                        UIElementExtensions.RunOnUi(() =>
                        {
                            // Checking IsCanceled and IsFaulted first matters because reading
                            // Result on a faulted or canceled task throws; an empty payload also
                            // means there is nothing to show.
                            if (x.IsCanceled || x.IsFaulted || string.IsNullOrEmpty(x.Result))
                            {
                                End();
                                return;
                            }

                            ShowDialog(x.Result);
                        });
                    });
            }
        }

        private void ShowDialog(string content)
        {
            try
            {
                var rootElement = (FrameworkElement) XamlReader.Load(content);
                // The root element's Tag carries the string that registration needs, and the
                // returned status drives the rest of the method.
                var status = _services.RegisterPromotion(PromotionId, rootElement.Tag as string);
                if (status == PromotionStatus.Expired)
                {
                    // An expired promotion ends with _dialog still null, so End publishes no
                    // PromotionEvent.
                    End();
                    return;
                }

                var copyCode = rootElement.FindVisualChildrenByType<ButtonBase>(b => b.Name == "CopyCode").FirstOrDefault();
                if (copyCode != null)
                {
                    // The code to copy is held in the button's Tag; with no code the button gets
                    // no handler.
                    var code = copyCode.Tag as string;
                    if (!String.IsNullOrEmpty(code))
                    {
                        copyCode.Click += (s, e) => Clipboard.SetText(code);
                    }
                }

                var remindMe = rootElement.FindVisualChildrenByType<ButtonBase>(b => b.Name == "RemindMe").FirstOrDefault();
                if (remindMe != null)
                {
                    // Accepted or already postponed promotions lose the remind-me button, because
                    // postponing again is not offered.
                    if (status == PromotionStatus.Accepted || status == PromotionStatus.Postponed)
                    {
                        HideRemindMe(rootElement, remindMe);
                    }
                    else
                    {
                        var daysString = remindMe.Tag as string;
                        // The handler reads _dialog when clicked, which is after it is assigned
                        // below, so Close works on the dialog built here.
                        remindMe.Click += (s, e) =>
                        {
                            _services.PostponePromotion(PromotionId, daysString);
                            _dialog.Close();
                            HideRemindMe(rootElement, remindMe);
                        };
                    }
                }
                
                // The dialog is built even when it is not shown, so End can still publish it.
                _dialog = PromotionDialog.CreateDialog(rootElement);

                // Only unseen or postponed promotions are shown; for them End waits until the
                // dialog closes, otherwise End runs at once.
                if (status == PromotionStatus.NotSeen || status == PromotionStatus.Postponed)
                {
                    _dialog.Closed += (s, e) => End();
                    _dialog.Show();
                }
                else
                {
                    End();
                }
            }
            catch (Exception)
            {
                // Any failure (bad markup, a cast of a non-FrameworkElement root, a services
                // error) drops the dialog so End publishes nothing.
                _dialog = null;
                End();
            }
        }

        private static void HideRemindMe(FrameworkElement rootElement, ButtonBase remindMe)
        {
            // A storyboard named HideRemindMe in the root's resources animates the hide; when the
            // lookup yields no Storyboard the button is simply collapsed.
            var storyboard = rootElement.Resources["HideRemindMe"] as Storyboard;
            if (storyboard != null)
            {
                storyboard.Begin();
            }
            else
            {
                remindMe.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Shared exit for every path: publish the dialog only if one was built, then tell the
        /// startup runner this task is done.
        /// </summary>
        private void End()
        {
            if (_dialog != null)
            {
                _shellServices.EventAggregator.GetEvent<PromotionEvent>().Publish(_dialog);
            }

            if (Ended != null)
            {
                Ended(this, EventArgs.Empty);
            }
        }

        private readonly IPromotionServices _services;
        private readonly IShellServices _shellServices;

        private PromotionDialog _dialog;

        public event EventHandler Ended;
    }
}

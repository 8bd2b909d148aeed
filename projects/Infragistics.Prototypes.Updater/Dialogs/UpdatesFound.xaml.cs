/*
 * Presents found updates. ShowDialog merges the release notes of every item into one rich-text
 * document and copies the display options of the first item onto a new, transparent window.
 * OnOpened queues UpdateDialogControls on the dispatcher and makes the window opaque.
 * UpdateDialogControls applies the options to named controls found in the visual tree and loads
 * the notes. The button handlers set a yes/no result and close the window, and the Closing
 * callback receives that result. A static flag keeps to one window at a time and is cleared only
 * in OnClosed.
 */
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System;
    using System.Windows;
    using System.Linq;
    using System.Text;
    using System.Windows.Controls;
    using Infragistics.Prototypes.Updater.Extensions;
    using Infragistics.Prototypes.Updater.Controls;
    using System.Collections.Generic;

    public partial class UpdatesFound : ExtendedChildWindow
    {
        /// <summary>
        /// True from ShowDialog until OnClosed; while it is set, further ShowDialog calls answer No
        /// at once. The flag is still set during Closing, so a callback that calls ShowDialog again
        /// also gets No.
        /// </summary>
        private static bool _IsInstanceOpen;
        /// <summary>
        /// This result is handed to the Closing callback and to DialogClosed. It starts as No, so
        /// closing the window without a button counts as No.
        /// </summary>
        private YesNoResultEventArgs _result;
        private RichTextBox _richReleaseNotesTextBox;
        private TextBox _plainReleaseNotesTextBox;
        private MultilineButton _primaryActionButton;
        private HyperlinkButton _secondaryActionButton;
        private TextBlock _titleTextBlock;

        public UpdatesFound()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// Finds the control by name in the visual tree on first use and caches it. A null result
        /// is not cached, so the search runs again on the next access; the other control properties
        /// here work the same way.
        /// </summary>
        internal RichTextBox RichReleaseNotesTextBox
        {
            get
            {
                if (_richReleaseNotesTextBox == null)
                {
                    this._richReleaseNotesTextBox = this.FindVisualChildByType<RichTextBox>(x => x.Name == "RichReleaseNotes");
                }

                return this._richReleaseNotesTextBox;
            }
        }

        internal TextBox PlainReleaseNotesTextBox
        {
            get
            {
                if (_plainReleaseNotesTextBox == null)
                {
                    this._plainReleaseNotesTextBox = this.FindVisualChildByType<TextBox>(x => x.Name == "PlainReleaseNotes");
                }

                return this._plainReleaseNotesTextBox;
            }
        }

        internal MultilineButton PrimaryActionButton
        {
            get
            {
                if (_primaryActionButton == null)
                {
                    this._primaryActionButton = this.FindVisualChildByType<MultilineButton>(x => x.Name == "ConfirmDownloadButton");
                }

                return this._primaryActionButton;
            }
        }

        internal HyperlinkButton SecondaryActionButton
        {
            get
            {
                if (_secondaryActionButton == null)
                {
                    this._secondaryActionButton = this.FindVisualChildByType<HyperlinkButton>(x => x.Name == "CancelDownloadButton");
                }

                return this._secondaryActionButton;
            }
        }
        
        internal TextBlock TitleTextBlock
        {
            get
            {
                if (_titleTextBlock == null)
                {
                    this._titleTextBlock = this.FindVisualChildByType<TextBlock>(x => x.Name == "Title");
                }

                return this._titleTextBlock;
            }
        }

        /// <summary>
        /// Release notes as one Section markup string; they are shown as plain text if the rich
        /// text box rejects them.
        /// </summary>
        internal string RichTextBoxXaml { get; set; }

        internal bool DisableDownload { get; set; }

        internal bool HideTitle { get; set; }


        /// <summary>
        /// These overrides come from the first update item. A null or empty value keeps the text
        /// set in the XAML.
        /// </summary>
        internal string PrimaryActionLine1Text { get; set; }

        internal string PrimaryActionLine2Text { get; set; }

        internal string PrimaryActionLink { get; set; }

        internal string SecondaryActionText { get; set; }

        internal UpdateExperience UpdateExperience { get; set; }

        /// <summary>
        /// Occurs when Dialog closes
        /// </summary>
        public event EventHandler<YesNoResultEventArgs> DialogClosed;

        /// <summary>
        /// latestVersions is enumerated twice, once for the notes and once for its first item. Only
        /// that first item sets the title, download and button options. An empty sequence gives an
        /// empty Section and keeps the defaults set below.
        /// </summary>
        public static void ShowDialog(UpdateExperience updateExperience, IEnumerable<UpdateItem> latestVersions, Action<YesNoResultEventArgs> callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                var dialog = new UpdatesFound();
                dialog.RichTextBoxXaml = dialog.BuildRichTextBoxXaml(latestVersions);
                dialog.HideTitle = false;
                dialog.DisableDownload = false;
                dialog.UpdateExperience = updateExperience;

                var item = latestVersions.FirstOrDefault();
                if (item != null)
                {
                    dialog.HideTitle = item.HideUpdateTitle;
                    dialog.DisableDownload = item.DisabledDownload;
                    dialog.PrimaryActionLine1Text = item.PrimaryActionLine1Text;
                    dialog.PrimaryActionLine2Text = item.PrimaryActionLine2Text;
                    dialog.PrimaryActionLink = item.PrimaryActionLink;
                    dialog.SecondaryActionText = item.SecondaryActionText;
                }

                dialog._result = YesNoResultEventArgs.No;
                if (callback != null)
                {
                    // The callback reads _result when Closing fires, so it sees the value set by
                    // the button handler that called Close.
                    dialog.Closing += (sender, args) => callback(dialog._result);
                }

                // we want to make sure the layout gets completely updated before the window shows
                // so this is a crude way of doing it
                dialog.Opacity = 0;
                dialog.Show();
            }
            else
            {
                callback(YesNoResultEventArgs.No);
            }
        }

        /// <summary>
        /// When a PrimaryActionLink is set, the button opens that link and reports No, so the
        /// caller does not start its own download. Without a link it reports Yes. An invalid link
        /// makes the Uri constructor throw; that exception is swallowed and the window still
        /// closes.
        /// </summary>
        public void OnConfirmDownloadClick(object sender, RoutedEventArgs e)
        {
            if (this.PrimaryActionLink != null)
            {
                this._result = YesNoResultEventArgs.No;
                try
                {
                    HyperlinkLoader.Open(new Uri(this.PrimaryActionLink, UriKind.Absolute));
                }
                catch (Exception)
                {
                }
            }
            else
            {
                this._result = YesNoResultEventArgs.Yes;
            }

            this.Close();
        }

        public void OnCancelDownloadClick(object sender, RoutedEventArgs e)
        {
            this._result = YesNoResultEventArgs.No;
            this.Close();
        }

        /// <summary>
        /// Opens the upgrade page. Any failure is swallowed and the window stays open.
        /// </summary>
        public void OnUpgradeToV2Click(object sender, RoutedEventArgs e)
        {
            try
            {
                HyperlinkLoader.Open(new Uri(SR.UpdateToV2Url, UriKind.Absolute));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// UpdateDialogControls only queues its work, so the control setup runs on a later
        /// dispatcher pass, after the opacity is restored here.
        /// </summary>
        protected override void OnOpened()
        {
            base.OnOpened();

            this.UpdateDialogControls();

            // refer to code within ShowDialog about the
            // craziness here
            this.Opacity = 1;
        }

        protected override void OnClosed(EventArgs e)
        {
            _IsInstanceOpen = false;
            if (DialogClosed != null)
            {
                DialogClosed(this, this._result);
            }
        }

        /// <summary>
        /// It runs on the dispatcher after OnOpened returns. It links the content control back to
        /// this window so the content's buttons reach the handlers here. It picks the visual state
        /// for the update experience; other values keep the current state. Then it applies the
        /// first-item overrides.
        /// </summary>
        private void UpdateDialogControls()
        {
            // we need to dispatch this because we want the 
            // window to be "loaded" when this processed
            Deployment.Current.Dispatcher.BeginInvoke(
                () =>
                {
                    this.WindowContent.ParentWindow = this;
                    switch (this.UpdateExperience)
                    {
                        case UpdateExperience.UpdateToV2:
                            VisualStateManager.GoToState(this.WindowContent, "UpdateToV2", false);
                            break;
                        case UpdateExperience.Normal:
                            VisualStateManager.GoToState(this.WindowContent, "Normal", false);
                            break;
                    }

                    if (DisableDownload)
                    {
                        this.PrimaryActionButton.IsEnabled = false;
                    }

                    if (!string.IsNullOrEmpty(PrimaryActionLine1Text))
                    {
                        this.PrimaryActionButton.Title = PrimaryActionLine1Text;
                    }

                    if (!string.IsNullOrEmpty(PrimaryActionLine2Text))
                    {
                        this.PrimaryActionButton.Content = PrimaryActionLine2Text;
                    }

                    if (!string.IsNullOrEmpty(SecondaryActionText))
                    {
                        this.SecondaryActionButton.Content = SecondaryActionText;
                    }

                    if (HideTitle)
                    {
                        this.TitleTextBlock.Visibility = Visibility.Collapsed;
                    }

                    // The rich text box is tried first. If assigning the markup throws, the raw
                    // markup string is shown in the plain text box instead.
                    this.PlainReleaseNotesTextBox.Visibility = Visibility.Collapsed;
                    this.RichReleaseNotesTextBox.Visibility = Visibility.Visible;
                    // It is hooked before the markup is set, so the layout that follows loading
                    // the notes scrolls them back to the top.
                    this.RichReleaseNotesTextBox.LayoutUpdated += this.OnRichTextBoxLayoutUpdated;
                    try
                    {
                        this.RichReleaseNotesTextBox.Xaml = this.RichTextBoxXaml;
                    }
                    catch (Exception)
                    {
                        this.RichReleaseNotesTextBox.Visibility = Visibility.Collapsed;
                        this.PlainReleaseNotesTextBox.Visibility = Visibility.Visible;
                        this.PlainReleaseNotesTextBox.Text = this.RichTextBoxXaml;
                    }
                });
        }
        
        /// <summary>
        /// Concatenates each item's ReleaseNotes inside one Section that keeps whitespace; null
        /// notes add nothing. For example, notes &lt;Paragraph&gt;A&lt;/Paragraph&gt; and
        /// &lt;Paragraph&gt;B&lt;/Paragraph&gt; give a Section holding both paragraphs in that
        /// order. No items give an empty Section.
        /// </summary>
        private string BuildRichTextBoxXaml(IEnumerable<UpdateItem> latestVersions)
        {
            StringBuilder builder = new StringBuilder(@"<Section xml:space=""preserve"" xmlns=""http://schemas.microsoft.com/winfx/2006/xaml/presentation"">");
            foreach (UpdateItem item in latestVersions)
            {
                builder.Append(item.ReleaseNotes);
            }
            builder.Append(@"</Section>");

            return builder.ToString();
        }

        /// <summary>
        /// Queued on the dispatcher so it runs after the current layout pass. It scrolls the first
        /// ScrollViewer inside the rich text box to the top and ignores any exception.
        /// </summary>
        private void OnRichTextBoxLayoutUpdated(object sender, EventArgs eventArgs)
        {
            Deployment.Current.Dispatcher.BeginInvoke(
                () =>
                {
                    try
                    {
                        var scrollViewer = this.RichReleaseNotesTextBox.FindVisualChildrenByType<ScrollViewer>().FirstOrDefault();
                        if (scrollViewer != null)
                        {
                            scrollViewer.ScrollToVerticalOffset(0);
                            scrollViewer.UpdateLayout();
                        }
                    }
                    catch (Exception)
                    {
                    }

                    // Unhooking here makes the reset happen once. If several layout passes queued
                    // this action, the later removals do nothing.
                    this.RichReleaseNotesTextBox.LayoutUpdated -= this.OnRichTextBoxLayoutUpdated;
                });
        }
    }
}

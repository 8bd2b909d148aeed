/*
 * Displays an error bar with a message, a collapsible detail area and a close button.
 * OnApplyTemplate finds five named template parts and throws ReportViewerException if any is
 * missing or of the wrong type. Changing ErrorReport runs OnErrorReportChanged, which copies the
 * ErrorState message and detail into those parts. OnApplyTemplate runs the same callback again, so
 * a report set before the template existed still appears. The close button makes the bar
 * transparent and then raises ErrorClosed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Reports;
using Infragistics.Reports.Client;

namespace Infragistics.Controls.Reports.Primitives
{
    /// <summary>
    /// Represents the error bar displayed when an error occurs in the <see cref="ReportViewerElement"/>
    /// </summary>
    public sealed class ReportViewerError : Control
    {

        #region Members


        /// <summary>
        /// Each name must match the x:Name of a part in the control template, because
        /// OnApplyTemplate looks up the parts by these strings.
        /// </summary>
        private const string TbkErrorPlaceHolder = "TbkErrorMessage";
        private const string TbkDetailPlaceHolder = "TbkErrorDetail";
        private const string BtnShowPlaceHolder = "BtnShow";
        private const string BtnClosePlaceHolder = "BtnClose";
        private const string SvrErrorDetailPlaceHolder = "SvrErrorDetail";

        private TextBlock _tbkError;
        private TextBox _tbkDetail;
        private ToggleButton _btnShow;
        private Button _btnClose;
        private ScrollViewer _svrErrorDetail;


        /// <summary>
        /// Raised by BtnCloseClick after the bar is made transparent; it is internal, so only code
        /// in this assembly can subscribe.
        /// </summary>
        internal event EventHandler<EventArgs> ErrorClosed;
        #endregion    //Members

        #region Constructors

        #region ReportViewerError

        /// <summary>
        /// Creates an instance of ReportViewerError
        /// </summary>
        public ReportViewerError()
        {
            // The framework uses this key to find the default style, and with it the template that
            // supplies the named parts.
            this.DefaultStyleKey = typeof(ReportViewerError);
        }
        #endregion

        #endregion    //Constructors

        #region Methods

        #region Public

        #region OnApplyTemplate

        /// <summary>
        /// Occurs when the System.Windows.Controls.Control.Template property changes.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The "as" cast yields null for a part that is absent or of another type, so either
            // case triggers the exception below.
            _tbkError = GetTemplateChild(TbkErrorPlaceHolder) as TextBlock;

            if (_tbkError == null)
            {
                throw new ReportViewerException(SR.MissingErrorHolderErrorMsg);
            }

            _tbkDetail = GetTemplateChild(TbkDetailPlaceHolder) as TextBox;

            if (_tbkDetail == null)
            {
                throw new ReportViewerException(SR.MissingErrorDetailHolderErrorMsg);
            }

            _btnShow = GetTemplateChild(BtnShowPlaceHolder) as ToggleButton;

            if (_btnShow == null)
            {
                throw new ReportViewerException(SR.MissingShowDetailsErrorMsg);
            }

            _btnShow.Click += BtnShowClick;

            _btnClose = GetTemplateChild(BtnClosePlaceHolder) as Button;

            if (_btnClose == null)
            {
                throw new ReportViewerException(SR.MissingCloseButtonErrorMsg);
            }

            _btnClose.Click += BtnCloseClick;

            _svrErrorDetail = GetTemplateChild(SvrErrorDetailPlaceHolder) as ScrollViewer;

            if (_svrErrorDetail == null)
            {
                throw new ReportViewerException(SR.MissingDetailsScrollViewerErrorMsg);
            }
            // The detail area starts hidden each time the template is applied.
            _svrErrorDetail.Visibility = Visibility.Collapsed;
            // The callback reads ErrorReport from the control and ignores the event args, so empty
            // args are enough to replay the current report into the new parts.
            OnErrorReportChanged(this, new DependencyPropertyChangedEventArgs());
        }
        #endregion    //OnApplyTemplate

        #endregion    //Public

        #region Private



        #region OnErrorReportChanged

        private static void OnErrorReportChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ReportViewerError error = (ReportViewerError)d;
            // Tries to apply the template now so the part fields are filled; before the control is
            // loaded they stay null and OnApplyTemplate shows the report later.
            error.ApplyTemplate();
            // _svrErrorDetail is looked up last in OnApplyTemplate, so if it is non-null, the
            // earlier checks all passed and _btnShow is set.
            if (error._svrErrorDetail == null)
            {
                return;
            }
            // Every change of report hides the details again, even if the user had expanded them
            // for the previous error.
            error._svrErrorDetail.Visibility = Visibility.Collapsed;
            ErrorState state = error.ErrorReport;
            if (state != null)
            {
                if (error._tbkError != null)
                {
                    error._tbkError.Text = state.Message;
                }

                // An ErrorState whose HasDetail is false leaves Show disabled, so its Detail text
                // cannot be expanded.
                error._btnShow.IsEnabled = state.HasDetail;
                if (error._tbkDetail != null)
                {
                    error._tbkDetail.Text = state.Detail;
                }
            }
            else
            {
                // A null report clears the message, empties the detail and disables Show, leaving
                // the bar with no text.
                if (error._tbkError != null)
                {
                    error._tbkError.Text = string.Empty;
                }

                if (error._tbkDetail != null)
                {
                    error._tbkDetail.Text = null;
                    error._btnShow.IsEnabled = false;
                }
            }
        }
        #endregion    //OnErrorReportChanged


        #region BtnShowClick
        private void BtnShowClick(object sender, RoutedEventArgs e)
        {
            // The handler flips the visibility and never reads the toggle's IsChecked. Two clicks
            // after a reset give Visible and then Collapsed.
            _svrErrorDetail.Visibility = _svrErrorDetail.Visibility == Visibility.Collapsed ? Visibility.Visible : Visibility.Collapsed;
        }
        #endregion    //BtnShowClick


        #region BtnCloseClick
        private void BtnCloseClick(object sender, RoutedEventArgs e)
        {
            // Opacity 0 hides the bar but keeps it in the layout, unlike collapsing it;
            // subscribers to ErrorClosed decide what happens next.
            this.Opacity = 0.0;
            if (ErrorClosed != null)
            {
                // The click's routed event args are passed on as the event's args, with this
                // control as the sender.
                ErrorClosed(this, e);
            }
        }
        #endregion    //BtnCloseClick
        #endregion    //Private

        #endregion    //Methods

        #region Properties


        #region ErrorReport

        /// <summary>
        /// Identifies the <see cref="ErrorReport"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ErrorReportProperty = DependencyProperty.Register("ErrorReport", typeof(ErrorState), typeof(ReportViewerError), new PropertyMetadata(null, new PropertyChangedCallback(OnErrorReportChanged)));

        /// <summary>
        /// Gets or sets the<see cref="ErrorState"/> object setup for the <see cref="ReportViewerError"/>
        /// </summary>
        public ErrorState ErrorReport
        {
            get
            {
                return (ErrorState)this.GetValue(ErrorReportProperty);
            }
            set
            {
                this.SetValue(ErrorReportProperty, value);
            }
        }
        #endregion    //ErrorReport

        #endregion    //Properties
    }
}

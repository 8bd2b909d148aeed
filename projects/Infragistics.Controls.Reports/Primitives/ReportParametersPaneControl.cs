namespace Infragistics.Controls.Reports.Primitives
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The viewer's pane that asks for the report parameters; its DataContext is the viewer's ReportParametersViewModel
    /// and its template holds the parameter editors and the submit button (named "BtnSubmit") under the pane's header (a
    /// button named "BtnHeader", which expands or collapses the pane).
    /// </summary>
    [TemplatePart(Name = BtnSubmit, Type = typeof(Button))]
    [TemplatePart(Name = BtnHeader, Type = typeof(Button))]
    public sealed class ReportParametersPaneControl : Control
    {
        private const string BtnSubmit = "BtnSubmit";
        private const string BtnHeader = "BtnHeader";

        public static readonly DependencyProperty PanelVisibilityProperty =
            DependencyProperty.Register("PanelVisibility", typeof(Visibility), typeof(ReportParametersPaneControl),
                                        new PropertyMetadata(Visibility.Visible));

        private Button _btnSubmit;
        private bool _submitEnabled = true;

        public ReportParametersPaneControl()
        {
            DefaultStyleKey = typeof(ReportParametersPaneControl);
        }

        /// <summary>
        /// Whether the pane is expanded (Visible) or collapsed to its header.
        /// </summary>
        public Visibility PanelVisibility
        {
            get { return (Visibility)GetValue(PanelVisibilityProperty); }
            set { SetValue(PanelVisibilityProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _btnSubmit = GetTemplateChild(BtnSubmit) as Button;
            if (_btnSubmit != null)
            {
                _btnSubmit.IsEnabled = _submitEnabled;
                _btnSubmit.Click += BtnSubmitClick;
            }

            var btnHeader = GetTemplateChild(BtnHeader) as Button;
            if (btnHeader != null)
            {
                btnHeader.Click += BtnHeaderClick;
            }
        }

        internal void EnableSubmitButton()
        {
            SetSubmitEnabled(true);
        }

        internal void DisableSubmitButton()
        {
            SetSubmitEnabled(false);
        }

        private void SetSubmitEnabled(bool enabled)
        {
            _submitEnabled = enabled;
            if (_btnSubmit != null)
            {
                _btnSubmit.IsEnabled = enabled;
            }
        }

        private void BtnHeaderClick(object sender, RoutedEventArgs e)
        {
            PanelVisibility = PanelVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
        }

        private void BtnSubmitClick(object sender, RoutedEventArgs e)
        {
            var viewModel = DataContext as ReportParametersViewModel;
            if (viewModel != null)
            {
                viewModel.Submit();
            }
        }
    }
}

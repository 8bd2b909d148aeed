namespace Infragistics.Controls.Reports.Primitives
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The page settings dialog of the toolbar: its template edits the ViewModel (its DataContext) and has an OK button
    /// (named "BtnOk") that applies the settings and a Cancel button (named "BtnCancel").
    /// </summary>
    [TemplatePart(Name = BtnOk, Type = typeof(Button))]
    [TemplatePart(Name = BtnCancel, Type = typeof(Button))]
    public class PageSettingsDialog : Control
    {
        private const string BtnOk = "BtnOk";
        private const string BtnCancel = "BtnCancel";

        public PageSettingsDialog()
        {
            DefaultStyleKey = typeof(PageSettingsDialog);
        }

        public PageSettingsViewModel ViewModel
        {
            get { return DataContext as PageSettingsViewModel; }
            set { DataContext = value; }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var btnOk = GetTemplateChild(BtnOk) as Button;
            if (btnOk != null) btnOk.Click += (sender, e) => { if (ViewModel != null) ViewModel.Apply(); };
            var btnCancel = GetTemplateChild(BtnCancel) as Button;
            if (btnCancel != null) btnCancel.Click += (sender, e) => { if (ViewModel != null) ViewModel.Cancel(); };
        }
    }
}

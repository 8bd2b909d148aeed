namespace Infragistics.Controls.Reports.Primitives
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// The viewer's panel that shows the progress of an export, with a button (named "BtnCancel") that cancels it.
    /// </summary>
    [TemplatePart(Name = BtnCancel, Type = typeof(Button))]
    public sealed class ExportProgressControl : Control
    {
        private const string BtnCancel = "BtnCancel";

        public static readonly DependencyProperty ProgressProperty =
            DependencyProperty.Register("Progress", typeof(double), typeof(ExportProgressControl), new PropertyMetadata(0d));

        public static readonly DependencyProperty IsIndeterminateProperty =
            DependencyProperty.Register("IsIndeterminate", typeof(bool), typeof(ExportProgressControl), new PropertyMetadata(false));

        public ExportProgressControl()
        {
            DefaultStyleKey = typeof(ExportProgressControl);
        }

        /// <summary>
        /// Occurs when the user cancels the export.
        /// </summary>
        public event EventHandler Canceled;

        /// <summary>
        /// The share of the export done, from 0 to 100.
        /// </summary>
        public double Progress
        {
            get { return (double)GetValue(ProgressProperty); }
            set { SetValue(ProgressProperty, value); }
        }

        public bool IsIndeterminate
        {
            get { return (bool)GetValue(IsIndeterminateProperty); }
            set { SetValue(IsIndeterminateProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            var btnCancel = GetTemplateChild(BtnCancel) as Button;
            if (btnCancel != null)
            {
                btnCancel.Click += (sender, e) =>
                {
                    var handler = Canceled;
                    if (handler != null) handler(this, EventArgs.Empty);
                };
            }
        }
    }
}

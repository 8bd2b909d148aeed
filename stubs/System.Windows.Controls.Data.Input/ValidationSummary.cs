// Stands in for Silverlight's System.Windows.Controls.ValidationSummary: it gathers the binding validation errors raised in its target (by default its parent).
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/winfx/2006/xaml/presentation/sdk", "System.Windows.Controls")]

namespace System.Windows.Controls
{
    public class ValidationSummary : Control
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(UIElement), typeof(ValidationSummary), new PropertyMetadata(null));

        private UIElement _watched;

        public ValidationSummary()
        {
            Errors = new ObservableCollection<ValidationSummaryItem>();
            // Target is read only when the control loads, so setting it later has no effect until
            // the next load, unlike Silverlight, which moves its error handler when Target
            // changes.
            Loaded += (s, e) => Watch(Target ?? Parent as UIElement);
            Unloaded += (s, e) => Watch(null);
        }

        public UIElement Target
        {
            get { return (UIElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public ObservableCollection<ValidationSummaryItem> Errors { get; private set; }

        public bool HasErrors
        {
            get { return Errors.Count > 0; }
        }

        private void Watch(UIElement target)
        {
            if (_watched != null) Validation.RemoveErrorHandler(_watched, OnValidationError);
            _watched = target;
            if (_watched != null) Validation.AddErrorHandler(_watched, OnValidationError);
        }

        private void OnValidationError(object sender, ValidationErrorEventArgs e)
        {
            var control = e.OriginalSource as Control;
            if (e.Action == ValidationErrorEventAction.Added)
            {
                var item = new ValidationSummaryItem(Convert.ToString(e.Error.ErrorContent), e.Error);
                // The property name is left null here, unlike Silverlight's ValidationSummary,
                // which fills it in from the failing binding.
                item.Sources.Add(new ValidationSummaryItemSource(null, control));
                Errors.Add(item);
            }
            else
            {
                foreach (var item in Errors.Where(i => i.Context == e.Error).ToList()) Errors.Remove(item);
            }
        }
    }

    public class ValidationSummaryItem
    {
        public ValidationSummaryItem(string message, object context)
        {
            Message = message;
            Context = context;
            Sources = new ObservableCollection<ValidationSummaryItemSource>();
        }

        public string Message { get; set; }

        public object Context { get; set; }

        public ObservableCollection<ValidationSummaryItemSource> Sources { get; private set; }

        public override string ToString()
        {
            return Message;
        }
    }

    public class ValidationSummaryItemSource
    {
        public ValidationSummaryItemSource(string propertyName, Control control)
        {
            PropertyName = propertyName;
            Control = control;
        }

        public string PropertyName { get; private set; }

        public Control Control { get; private set; }
    }
}

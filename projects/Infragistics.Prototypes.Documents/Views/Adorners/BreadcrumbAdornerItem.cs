namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Data for one breadcrumb entry. Entries are built once per trail and have no change
    /// notification.
    /// </summary>
    public class BreadcrumbAdornerItem
    {
        /// <summary>
        /// The name of the control to display in the breadcrumbs.
        /// </summary>
        public string ControlName { get; set; }
        /// <summary>
        /// Indicates whether the control is the last item in the breadcrumb (the visible one).
        /// </summary>
        public bool IsLast { get; set; }
        /// <summary>
        /// The control whose information will be displayed by the current breadcrumb entry.
        /// </summary>
        public Infragistics.Prototypes.Model.Views.ViewElement Control { get; set; }
    }
}

namespace Infragistics.Controls.Reports
{
    using System.Collections.ObjectModel;

    /// <summary>
    /// The report parameter values set on the viewer.
    /// </summary>
    public class ParameterCollection : ObservableCollection<Parameter>
    {
    }
}

using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// Interface reference for a PickerView control.
    /// </summary>
    public interface IDisplaysPicker
    {
    }
}

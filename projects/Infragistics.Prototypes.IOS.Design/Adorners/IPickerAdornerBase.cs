/*
 * Declares what a picker adorner exposes: the DataObject it adorns, whether it is on top, and
 * calls that show, hide, enable or reorder it.
 */
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
    public interface IPickerAdornerBase
    {
        bool IsOnTop { get; }
        DataObject AdornedModel { get; }

        void Show();
        void UpdateAdornerEnable();
        void Hide();
        void BringToFront();
        void SendToBackEnabled();
    }
}

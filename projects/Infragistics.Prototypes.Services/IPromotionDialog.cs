/*
 * Declares a dialog with a single parameterless Show call.
 */
namespace Infragistics.Prototypes.Services
{
    public interface IPromotionDialog
    {
        void Show();
    }
}

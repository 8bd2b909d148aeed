/*
 * Handler signature that receives a sender and a SelectedColorEventArgs.
 */
namespace CALTADEX.GUI
{
    public delegate void SelectedColorChangedHandler(object sender, SelectedColorEventArgs e);
}

namespace Infragistics.Prototypes.Shell.Controls
{
    using System.Windows.Input;
    using Infragistics.Controls.Menus;

    /// <summary>
    /// Data tree that swallows the arrow keys; every other key goes to the base handler.
    /// </summary>
    public class ExtendedDataTree : XamDataTree
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
            switch(e.Key)
            {
                case Key.Left:
                case Key.Up:
                case Key.Right:
                case Key.Down:
                    // Marking the arrows as handled keeps them from bubbling to parents such as
                    // the tab control.
                    e.Handled = true;
                    return;
                default:
                    base.OnKeyDown(e);
                    return;
            }
        }
    }
}

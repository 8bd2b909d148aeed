/*
 * An items control that holds notices. Its constructor sets DefaultStyleKey so the default style
 * keyed to this type applies.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views
{
    public class ViewDesignerNoticesLayer : ItemsControl
    {
        #region Constructor

        public ViewDesignerNoticesLayer()
        {
            DefaultStyleKey = typeof(ViewDesignerNoticesLayer);
        }

        #endregion
    }
}

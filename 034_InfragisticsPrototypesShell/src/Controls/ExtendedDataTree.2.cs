using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using System.Windows.Automation;
using Infragistics.Controls.Menus;
using Infragistics.UX.Logging;

#if SILVERLIGHT
namespace Infragistics.Prototypes.Shell.Controls
{
    public class ExtendedDataTree : XamDataTree
    {
    }
}
#endif

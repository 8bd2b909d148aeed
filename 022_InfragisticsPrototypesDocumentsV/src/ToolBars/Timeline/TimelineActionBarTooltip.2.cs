/*
 * Empty control whose constructor only sets DefaultStyleKey, so all of its look comes from its
 * default style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimelineActionBarTooltip : Control
    {
        #region Constructor

        public TimelineActionBarTooltip( )
        {
            DefaultStyleKey = typeof( TimelineActionBarTooltip );
        }

        #endregion
    }
}

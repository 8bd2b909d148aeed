/*
 * Makes a list box drop out of hit testing while the pointer is over a TimelineActionBar with zero
 * duration, so hits pass through to what lies beneath it.
 */
using System.Linq;
using System.Windows.Controls;
using Infragistics.Prototypes.Extensions.Behaviors;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimeIntervalsManagedListBox : ListBox
    {
        /// <summary>
        /// Hit tests the whole host at the pointer, not just this list. For a zero-duration bar, a
        /// new HotspotBehavior is attached and the list stops taking hits. If the pointer is on the
        /// hotspot, hit testing returns only when HotspotLeave fires and detaches the behavior.
        /// Otherwise it returns at once.
        /// </summary>
        protected override void OnMouseMove( MouseEventArgs e )
        {
           

            //this will work only on TimelineActionBar
            TimelineActionBar actionBar = VisualTreeHelper.FindElementsInHostCoordinates(e.GetPosition( null ), null ).OfType<TimelineActionBar>( ).FirstOrDefault( );
            
            if ( null != actionBar && 0 == actionBar.DurationMilliseconds )
            {

                HotspotBehavior hotspot = new HotspotBehavior( );

                hotspot.Attach( actionBar );
                this.IsHitTestVisible = false;

                if ( hotspot.CheckMouseOver( e ) )
                {
                    hotspot.HotspotLeave += ( sender, ev ) =>
                    {
                        this.IsHitTestVisible = true;
                        hotspot.Detach( );
                    };
                }

                else
                {
                    this.IsHitTestVisible = true;
                }
            }

            base.OnMouseMove( e );
        }
    }

}

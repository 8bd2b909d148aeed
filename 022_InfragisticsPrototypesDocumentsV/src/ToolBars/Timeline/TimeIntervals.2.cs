/*
 * Hosts TimeInterval elements for a timeline, tracks the selected one and the set of active ones,
 * and pushes its scale settings down to them. Changes to PixelsPerSecond and SnapMilliseconds are
 * copied to every TimeInterval then in the visual subtree. Intervals report selection and
 * activation through the internal On methods. UpdateDuration spreads a duration change over the
 * active set, and clicks are hit tested here to toggle selection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;


namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    [TemplatePart( Name = "RootLayout", Type = typeof( System.Windows.FrameworkElement ) )]
    [TemplatePart( Name = "IntervalsSelector", Type = typeof( System.Windows.Controls.Primitives.Selector ) )]
    public class TimeIntervals : System.Windows.Controls.Control
    {
        #region Constructor
        /// <summary>
        /// Sets DefaultStyleKey so the control uses its own default style, and creates the active
        /// set before any interval can report activation.
        /// </summary>
        public TimeIntervals( )
        {
            this.DefaultStyleKey = typeof( TimeIntervals );
            this._activeIntervals = new System.Collections.Generic.HashSet<TimeInterval>( );
        }
        #endregion

        #region Properties
        public int PixelsPerSecond
        {
            get
            {
                return (int)this.GetValue( PixelsPerSecondProperty );
            }
            set
            {
                this.SetValue( PixelsPerSecondProperty, value );
            }
        }

        public int SnapMilliseconds
        {
            get
            {
                return (int)this.GetValue( SnapMillisecondsProperty );
            }
            set
            {
                this.SetValue( SnapMillisecondsProperty, value );
            }
        }


        public TimeInterval SelectedInterval
        {
            get
            {
                return (TimeInterval)this.GetValue( SelectedIntervalProperty );
            }
            set
            {
                this.SetValue( SelectedIntervalProperty, value );
            }
        }
        #endregion


        #region Fields
        /// <summary>
        /// Because this is a HashSet, activating an interval twice stores it once, and deactivating
        /// one that is absent does nothing.
        /// </summary>
        private readonly System.Collections.Generic.HashSet<TimeInterval> _activeIntervals;

        #region DependencyProperties
        /// <summary>
        /// Defaults to 80. The callback fires only on changes, so this control never hands the
        /// default to the intervals, only later values.
        /// </summary>
        public static readonly System.Windows.DependencyProperty PixelsPerSecondProperty = System.Windows.DependencyProperty.Register( "PixelsPerSecond", typeof( int ), typeof( TimeIntervals ), new System.Windows.PropertyMetadata( 80, OnPixelsPerSecondChanged ) );

        /// <summary>
        /// Defaults to 50 and reaches the intervals the same way as PixelsPerSecond.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SnapMillisecondsProperty = System.Windows.DependencyProperty.Register( "SnapMilliseconds", typeof( int ), typeof( TimeIntervals ), new System.Windows.PropertyMetadata( 50, OnSnapMillisecondsChanged ) );

        /// <summary>
        /// Has no callback, so assigning it does not touch any interval's IsSelected flag. The
        /// methods below clear and set that flag themselves.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SelectedIntervalProperty = System.Windows.DependencyProperty.Register( "SelectedInterval", typeof( TimeInterval ), typeof( TimeIntervals ), new System.Windows.PropertyMetadata( null ) );
        #endregion DependencyProperties


        /// <summary>
        /// Stays null when the template has no Selector named IntervalsSelector, and
        /// OnIntervalSelected then skips syncing it.
        /// </summary>
        private System.Windows.Controls.Primitives.Selector _intervalsSelector;
        #endregion


        #region Methods

        #region Public Methods
        public override void OnApplyTemplate( )
        {
            base.OnApplyTemplate( );

            this._intervalsSelector = this.GetTemplateChild( "IntervalsSelector" ) as System.Windows.Controls.Primitives.Selector;
        }


        #endregion

        #region Internal Methods
        /// <summary>
        /// Unselects the previous interval unless it is the same one, then records the new one. It
        /// sets the selector's SelectedItem to the interval's DataContext, so the list selects the
        /// data item behind it.
        /// </summary>
        internal void OnIntervalSelected( TimeInterval interval )
        {
            if ( null != this.SelectedInterval && this.SelectedInterval != interval )
            {
                this.SelectedInterval.IsSelected = false;
            }

            this.SelectedInterval = interval;

            if ( null != this._intervalsSelector )
            {
                this._intervalsSelector.SelectedItem = ( ( System.Windows.FrameworkElement )interval ).DataContext;
            }

        }

        internal void OnIntervalUnselected( TimeInterval interval )
        {
        }

        internal void OnIntervalActivated( TimeInterval interval )
        {
            this._activeIntervals.Add( interval );
        }
        internal void OnIntervalDeactivated( TimeInterval interval )
        {
            this._activeIntervals.Remove( interval );
        }
        /// <summary>
        /// Splits durationDelta evenly with integer division, so any remainder is dropped: a delta
        /// of 7 over 2 active intervals adds 3 to each, and -7 subtracts 3. Each result is clamped
        /// at zero, so an interval of 2 given -3 ends at 0. With no active intervals nothing
        /// changes.
        /// </summary>
        internal void UpdateDuration( int durationDelta )
        {
            if ( 0 < this._activeIntervals.Count )
            {
                int durationDeltaPerActiveInterval = durationDelta / this._activeIntervals.Count;
                int newDuration;

                foreach ( TimeInterval interval in this._activeIntervals )
                {
                    newDuration = interval.Duration + durationDeltaPerActiveInterval;
                    interval.Duration = ( newDuration < 0 ? 0 : newDuration );
                }
            }
        }
        /// <summary>
        /// Enumerates a copy of the set, so the loop is unaffected if clearing IsActive changes
        /// _activeIntervals during iteration.
        /// </summary>
        internal void ClearActive( )
        {
            foreach ( TimeInterval activeInterval in this._activeIntervals.ToList( ) )
            {
                activeInterval.IsActive = false;
            }
        }
        #endregion Internal Methods

        #region Protected Methods
        /// <summary>
        /// Hit tests the click point within this control's subtree and takes the first TimeInterval
        /// found. If an interval is already selected, the click only clears it, whichever interval
        /// was hit. Otherwise the hit interval becomes selected. The event is marked handled only
        /// when an interval was hit.
        /// </summary>
        protected override void OnMouseLeftButtonDown( System.Windows.Input.MouseButtonEventArgs e )
        {
            System.Collections.Generic.IEnumerable<System.Windows.UIElement> elementsHit = System.Windows.Media.VisualTreeHelper.FindElementsInHostCoordinates( e.GetPosition( null ), this );

            //this will work only on TimeInterval or their descendants
            TimeInterval timeInterval = elementsHit.OfType<TimeInterval>( ).FirstOrDefault( );

            if ( null != timeInterval )
            {
                if ( null != this.SelectedInterval )
                {
                    this.SelectedInterval.IsSelected = false;
                    this.SelectedInterval = null;
                }
                else
                {
                    timeInterval.IsSelected = true;
                    this.SelectedInterval = timeInterval;
                }
                e.Handled = true;
            }
        }
        #endregion

        #region Private Methods

        #region DependencyPropertyChangedCallbacks
        private static void OnPixelsPerSecondChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( d as TimeIntervals ).UpdatePixelsPerSecond( ); ;
        }

        private static void OnSnapMillisecondsChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
        {
            ( d as TimeIntervals ).UpdateSnapMilliseconds( );
        }
        #endregion

        /// <summary>
        /// Looks the intervals up in the visual tree, so only those already present get the new
        /// value. UpdateSnapMilliseconds works the same way.
        /// </summary>
        private void UpdatePixelsPerSecond( )
        {
            int pixelsPerSecond = this.PixelsPerSecond;

            IEnumerable<TimeInterval> timeIntervals = this.GetVisualDescendants( ).OfType<TimeInterval>( );

            foreach ( TimeInterval timeInterval in timeIntervals )
            {
                timeInterval.PixelsPerSecond = pixelsPerSecond;
            }
        }

        private void UpdateSnapMilliseconds( )
        {
            int snapMilliseconds = this.SnapMilliseconds;

            IEnumerable<TimeInterval> timeIntervals = this.GetVisualDescendants( ).OfType<TimeInterval>( );

            foreach ( TimeInterval timeInterval in timeIntervals )
            {
                timeInterval.SnapMilliseconds = snapMilliseconds;
            }
        }
        #endregion

        #endregion Private Methods
    }




}

using System.Windows;
using Infragistics.Controls.Interactions;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Contains all the settings for the sorting inside the <see cref="XamPivotGrid"/>
    /// </summary>
    public class PivotSortingSettings : PivotSettingsBase
    {
        #region Fields

        /// <summary>
        /// Identifies the <see cref="AllowSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowSortingProperty =
            DependencyProperty.Register(
                "AllowSorting",
                typeof(bool),
                typeof(PivotSortingSettings),
                new PropertyMetadata(true, AllowSortingChanged));

        /// <summary>
        /// Identifies the <see cref="ShowSortIndicator"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ShowSortIndicatorProperty =
            DependencyProperty.Register(
                "ShowSortIndicator",
                typeof(bool),
                typeof(PivotSortingSettings),
                new PropertyMetadata(true, ShowSortIndicatorChanged));

        /// <summary>
        /// Identifies the <see cref="AllowMultipleColumnSorting"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty AllowMultipleColumnSortingProperty =
            DependencyProperty.Register(
                "AllowMultipleColumnSorting",
                typeof(bool),
                typeof(PivotSortingSettings),
                new PropertyMetadata(true, AllowMultipleColumnSortingChanged));

        /// <summary>
        /// Identifies the <see cref="MultiSortingKey"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty MultiSortingKeyProperty =
            DependencyProperty.Register(
                "PivotMultiSortingKey",
                typeof(PivotMultiSortingKey),
                typeof(PivotSortingSettings),
                new PropertyMetadata(PivotMultiSortingKey.Control, MultiSortingKeyChanged));

        /// <summary>
        /// Identifies the <see cref="FirstSortDirection"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty FirstSortDirectionProperty =
            DependencyProperty.Register(
                "FirstSortDirection",
                typeof(PivotSortDirection),
                typeof(PivotSortingSettings),
                new PropertyMetadata(PivotSortDirection.Ascending, FirstSortDirectionChanged));

        #endregion Fields

        #region Properties

        #region Public

        /// <summary>
        /// Gets or sets whether sorting is enabled.
        /// </summary>
        public bool AllowSorting
        {
            // Defaults to true, so sorting is on until turned off.
            get { return (bool)GetValue(AllowSortingProperty); }
            set { SetValue(AllowSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether to show sort indicator when column header is clicked.
        /// </summary>
        public bool ShowSortIndicator
        {
            // Defaults to true.
            get { return (bool)GetValue(ShowSortIndicatorProperty); }
            set { SetValue(ShowSortIndicatorProperty, value); }
        }

        /// <summary>
        /// Gets or sets whether sorting will be allowed on more than one column.
        /// </summary>
        public bool AllowMultipleColumnSorting
        {
            // Defaults to true, so sorting by more than one column is allowed until turned off.
            get { return (bool)GetValue(AllowMultipleColumnSortingProperty); }
            set { SetValue(AllowMultipleColumnSortingProperty, value); }
        }

        /// <summary>
        /// Gets or sets the modifier key when sorting using multiple columns.
        /// </summary>
        public PivotMultiSortingKey MultiSortingKey
        {
            // Defaults to PivotMultiSortingKey.Control.
            get { return (PivotMultiSortingKey)GetValue(MultiSortingKeyProperty); }
            set { SetValue(MultiSortingKeyProperty, value); }
        }

        /// <summary>
        /// Gets or sets which sort direction will be first when a header is clicked.
        /// </summary>
        public PivotSortDirection FirstSortDirection
        {
            // Defaults to PivotSortDirection.Ascending.
            get { return (PivotSortDirection)GetValue(FirstSortDirectionProperty); }
            set { SetValue(FirstSortDirectionProperty, value); }
        }
        #endregion

        #endregion

        #region Event handlers

        /// <summary>
        /// Unlike the other handlers, this one also asks the owning grid to invalidate its scroll
        /// panel, so the change shows at once. The grid call is skipped while these settings are
        /// not attached to a grid; the notification is still raised.
        /// </summary>
        private static void AllowSortingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var grid = obj as PivotSortingSettings;

            if (grid.Grid != null)
                grid.Grid.InvalidateScrollPanel();

            grid.OnPropertyChanged("AllowSorting");
        }

        /// <summary>
        /// This handler and the three below only relay the change as a property-changed
        /// notification. They do not touch the grid.
        /// </summary>
        private static void ShowSortIndicatorChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PivotSortingSettings).OnPropertyChanged("ShowSortIndicator");
        }

        private static void AllowMultipleColumnSortingChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PivotSortingSettings).OnPropertyChanged("AllowMultipleColumnSorting");
        }

        /// <summary>
        /// The notification is raised as "PivotMultiSortingKey", the same name the property was
        /// registered with, not the CLR name MultiSortingKey. Listeners have to watch for that
        /// string.
        /// </summary>
        private static void MultiSortingKeyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PivotSortingSettings).OnPropertyChanged("PivotMultiSortingKey");
        }

        private static void FirstSortDirectionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            (obj as PivotSortingSettings).OnPropertyChanged("FirstSortDirection");
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PivotSortingSettings"/> class.
        /// </summary>
        public PivotSortingSettings()
        {

        }

        #endregion
    }
}

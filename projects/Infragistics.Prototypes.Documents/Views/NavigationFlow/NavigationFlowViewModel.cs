/*
 * Holds the state of a navigation flow document: its items (an observable collection of
 * INavigationFlowItem), the arrowhead dimensions that connectors read when they build their
 * geometry, the content bounds and the zoom level. It also exposes commands and shell services for
 * the view. Derived classes call the protected notify methods to raise ContentChanged and
 * BoundsChanged.
 */
namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Documents.Controls;
    using Infragistics.Prototypes.Extensions.Commands;
    using Infragistics.Prototypes.Model.Ide;
    using Infragistics.Prototypes.Services;
    using Infragistics.Prototypes.Extensions;
    using Infragistics.Prototypes.Documents.Views.ToolBars.States;

    public class NavigationFlowViewModel : ViewModelBase, IContentElement
    {
        #region Constants

        public const Int32 StateLabelHeight = 22;
        public const Int32 MaxSize = 120;
        public const Int32 DefaultWidth = 260;
        public const Int32 DefaultHeight = 217;
        public const Int32 DefaultLabelHeight = 42;
        public const Int32 DefaultLabelWidth = 260;
        public const Int32 DefaultHorizontalSpacing = 50;
        public const Int32 DefaultVerticalSpacing = 100;

        #endregion

        #region Members

        int _currentZoom;

        #endregion

        #region Constructors

        public NavigationFlowViewModel()
        {
            // Connector geometry uses ArrowWidth as the arrowhead's length along the line and
            // ArrowHeight as its half-width on each side, so these defaults give a head 9 long and
            // 12 wide.
            ArrowWidth = 9;
            ArrowHeight = 6;
            Items = new ObservableCollection<INavigationFlowItem>();
            // Bounds starts as Rect.Empty, and RootStates stays null until assigned, because the
            // constructor does not create them.
            Bounds = Rect.Empty;
        }

        #endregion

        #region Commands

        public DelegateCommand<ScreenViewModel> ShowTargetDetail { get; set; }
        public DelegateCommand ClearTargetDetail { get; set; }
        public DelegateCommand<ScreenSelectedEventArgs> ScreenDoubleClicked { get; set; }

        #endregion


        public ObservableCollection<INavigationFlowItem> Items { get; private set; }

        public ObservableCollection<TargetViewModel> RootStates { get; set; }

        public Int32 ArrowWidth { get; set; }

        public Int32 ArrowHeight { get; set; }

        public Rect Bounds { get; set; }

        /// <summary>
        /// The zoom of the flow.
        /// </summary>
        public Int32 CurrentZoom { get { return _currentZoom; } set { SetValue(ref _currentZoom, value, () => CurrentZoom); } }

        public IShellServices Services { get; set; }

        #region IContentElement Members

        /// <summary>
        /// Each helper raises its event only when it has subscribers, passing this view model as
        /// the sender; with none, it does nothing.
        /// </summary>
        protected void NotifyContentChanged()
        {
            if (this.ContentChanged != null)
                this.ContentChanged(this, EventArgs.Empty);
        }

        protected void NotifyBoundsChanged()
        {
            if (this.BoundsChanged != null)
                this.BoundsChanged(this, EventArgs.Empty);
        }

        public event EventHandler<EventArgs> ContentChanged;
        public event EventHandler<EventArgs> BoundsChanged;

        #endregion IContentElement Members
    }
}

using System.Windows;
using System.Windows.Input;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// Provides a common base class for the cells in a grid. This class is abstract
    /// because a cell can either be a normal cell, or a header cell and this class
    /// only contains the functionality common to both.
    /// </summary>
    public abstract class PivotGridCellBase : RecyclingContainer<PivotGridCellControlBase>
    {
        #region Fields

        /// <summary>
        /// Holds the control only between attach and release by the recycling container; it is null
        /// otherwise.
        /// </summary>
        PivotGridCellControlBase _control;
        Style _style;

        #endregion // Fields

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected PivotGridCellBase()
        {

        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the grid.
        /// </summary>
        public XamPivotGrid Grid { get; set; }

        /// <summary>
        /// Gets the control for this entity.
        /// </summary>
        public PivotGridCellControlBase Control
        {
            get { return _control; }
            protected internal set { _control = value; }
        }


        /// <summary>
        /// Gets or sets a custom style property for this header.
        /// </summary>
        public Style Style
        {
            get { return _style; }
            // A control that is currently attached is restyled at once. Otherwise the style is
            // applied on the next attach.
            set
            {
                _style = value;
                this.ApplyStyle();
            }
        }
        #endregion // Properties

        #region Internal Properties

        /// <summary>
        /// The Grid Layout used by the Grid.
        /// </summary>
        protected internal PivotGridLayout GridLayout
        {
            // Grid must be set before this is read.
            get { return Grid.GridLayout; }
        }

        #endregion // Internal Properties

        #region Ovverides

        #region RecyclingContainer
        /// <summary>
        /// Called when [element attached].
        /// </summary>
        /// <remarks>Override of the RecyclingContainer method.</remarks>
        /// <param name="element">the element.</param>
        protected override void OnElementAttached(PivotGridCellControlBase element)
        {
            if (element != null)
            {
                // The control is stored before ApplyStyle, which does nothing while Control is
                // null. The control is notified only after its style is in place.
                _control = element;

                ApplyStyle();

                element.OnAttached(this);
            }
        }

        /// <summary>
        /// Called when [element released].
        /// </summary>
        /// <remarks>Override of the RecyclingContainer method.</remarks>
        /// <param name="element">the element.</param>
        protected override void OnElementReleased(PivotGridCellControlBase element)
        {
            if (element != null)
            {
                // The control is notified while the cell still references it, then the reference
                // is dropped.
                element.OnReleased(this);
                _control = null;
            }
        }

        #endregion // RecyclingContainer

        #endregion // Ovverides

        #region Event Handlers

        /// <summary>
        /// Called when [cell MouseDown].
        /// </summary>
        /// <param name="e">The e.</param>
        /// <returns></returns>
        protected internal virtual PivotDragSelectType OnCellMouseDown(MouseEventArgs e)
        {
            // The base cell never starts a drag selection. Derived cells override this.
            return PivotDragSelectType.None;
        }

        /// <summary>
        /// Called when [cell click].
        /// </summary>
        protected internal virtual void OnCellClick()
        {

        }

        /// <summary>
        /// Called when [cell double click].
        /// </summary>
        protected internal virtual void OnCellDoubleClick()
        {
        }

        /// <summary>
        /// Called when [cell mouse move].
        /// </summary>
        /// <param name="e">The e.</param>
        protected internal virtual void OnCellMouseMove(MouseEventArgs e)
        {
        }

        /// <summary>
        /// Called when [cell dragging].
        /// </summary>
        /// <param name="type">The type.</param>
        protected internal virtual void OnCellDragging(PivotDragSelectType type)
        {
        }

        #endregion // Event Handlers

        #region Methods

        #region Public Methods

        #region Internal Methods

        /// <summary>
        /// Called by cells in the grid, which depend on the cell state - i.e. selected.
        /// </summary>
        protected internal virtual void EnsureCurrentState()
        {
        }

        /// <summary>
        /// Hands the key down.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="platformKey">The platform key.</param>
        /// <returns></returns>
        protected internal virtual bool HandleKeyDown(Key key, int platformKey)
        {
            // Returning false means the key was not handled.
            return false;
        }


        internal virtual object ResolveContent()
        {
            return null;
        }

        /// <summary>
        /// Determines the style based on the Style property and the Owner's (Grid) styles.
        /// </summary>
        protected virtual Style ResolveStyle
        {
            get
            {
                // The base resolves only the cell's own Style. A null result clears the control's
                // style in ApplyStyle.
                if (Style != null)
                    return Style;

                return null;
            }
        }
        #endregion
        #endregion

        #endregion // Methods

        #region Internal Methods


        /// <summary>
        /// Reapplies the style to the grid cell control.
        /// </summary>
        protected internal void ApplyStyle()
        {
            if (this.Control != null)
            {
                var style = ResolveStyle;

                // The style is reassigned only when the reference differs. EnsureCurrentState runs
                // before the new style is set.
                if (this.Control.Style != style)
                {
                    this.EnsureCurrentState();
                    this.Control.Style = style;
                }
            }
        }
        #endregion // Internal Methods

        #region Private Methods

        #endregion // Private Methods

        #region Internal Properties
        #region State Related

        /// <summary>
        /// Gets the state related to the Cell selection behavior.
        /// </summary>
        protected internal virtual string NormalState
        {
            // These are visual state names that cell control templates are expected to define.
            get { return "Normal"; }
        }
        /// <summary>
        /// Gets the state related to the Cell selection behavior.
        /// </summary>
        protected internal virtual string MouseOverState
        {
            get { return "MouseOver"; }
        }

        #endregion // State Related

        #endregion // Internal Properties

    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Adorners
{
    /// <summary>
    /// The policy named here is the same one passed to the constructor. This provider only stores
    /// settings and asks that policy to move activation.
    /// </summary>
    [UsesItemPolicy(typeof(ScrollBarAdornerPolicy))]
    public class ScrollBarDragAdornerProvider : AdornerProvider
    {
        #region Members
        // Private members
        private readonly ScrollBarAdornerPolicy _policy;
        private readonly DesignerServices _services;
        private ScrollBarAdorner _adorner;
        /// <summary>
        /// Activate reads these settings. Which of them are non-null decides the Configure overload
        /// it uses.
        /// </summary>
        private Func<FrameworkElement, ScrollViewer> _currentViewer;
        private Func<FrameworkElement, RangeBase> _horizontalRange;
        private Func<FrameworkElement, RangeBase> _verticalRange;
        private bool _showScrollParts;
        private bool _useTransactionOnValueChange;
        private int _thumbSize;

        private Action<DataObject, double> _scrollHorizontally;
        private Action<DataObject, double> _scrollVertically;
        #endregion //Members

        #region Constructor
        public ScrollBarDragAdornerProvider(DesignerServices services, ScrollBarAdornerPolicy policy)
        {
            _services = services;
            _policy = policy;
        }
        #endregion //Constructor

        #region Public methods
        /// <summary>
        /// Gets the scroll bar adorner.
        /// </summary>
        /// <value>
        /// The adorner.
        /// </value>
        public ScrollBarAdorner Adorner  
        {
            get { return _adorner; }
        }

        /// <summary>
        /// Turns ON the ScrollViewer Scroll Bar Adorner for a Visual providing the ScrollViewer.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="viewer">The function that provides the Current ScrollViewer.</param>
        /// <param name="showScrollParts">if set to <c>true</c> [show scroll parts].</param>
        /// <param name="useTransactionOnValueChange">if set to <c>true</c> [use transaction on value change].</param>
        public void TurnOnFor(DataObject element, Func<FrameworkElement, ScrollViewer> viewer, bool showScrollParts, bool useTransactionOnValueChange)
        {
            // All settings are stored before the policy is asked to deactivate and activate, so
            // any Activate that follows reads this call's values.
            _useTransactionOnValueChange = useTransactionOnValueChange;
            _showScrollParts = showScrollParts;
            _currentViewer = viewer;
            // Both scroll actions are left as they are. Activate checks the viewer first, so those
            // actions are not used while a viewer is set.
            _horizontalRange = _verticalRange = null;
            // The current item is deactivated before the new one is activated, so the policy
            // always moves from the previous item to this element.
            _policy.DeactivateCurrentItem();
            _policy.ActivateOnItem(element);
        }
        
        /// <summary>
        /// Turns ON the ScrollViewer Scroll Bar Adorner for the specified Visual providing the Horizontal and Vertical RangeBase.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="horizontalRange">The function that provides the Current Horizontal RangeBase.</param>
        /// <param name="verticalRange">The function that provides the Current Vertical RangeBase.</param>
        /// <param name="showScrollParts">if set to <c>true</c> [show scroll parts].</param>
        /// <param name="useTransactionOnValueChange">if set to <c>true</c> [use transaction on value change].</param>
        public void TurnOnFor(DataObject element, Func<FrameworkElement, RangeBase> horizontalRange, Func<FrameworkElement, RangeBase> verticalRange, bool showScrollParts, bool useTransactionOnValueChange)
        {
            _useTransactionOnValueChange = useTransactionOnValueChange;
            _showScrollParts = showScrollParts;
            _currentViewer = null;
            _horizontalRange = horizontalRange;
            _verticalRange = verticalRange;
            // Clearing the actions makes Activate take the plain range branch instead of the
            // external-scroll branch.
            _scrollHorizontally = null;
            _scrollVertically = null;
            _policy.DeactivateCurrentItem();
            _policy.ActivateOnItem(element);
        }

        /// <summary>
        /// Turns ON the ScrollViewer Scroll Bar Adorner for the specified Visual providing the Horizontal and Vertical RangeBase.
        /// Horizontal and vertical scrolling is done through external methods.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="horizontalRange">The function that provides the Current Horizontal RangeBase.</param>
        /// <param name="verticalRange">The function that provides the Current Vertical RangeBase.</param>
        /// <param name="scrollHorizontally">The method for horizontal scrolling.</param>
        /// <param name="scrollVertically">The method for vertical scrolling.</param>
        /// <param name="showScrollParts">if set to <c>true</c> [show scroll parts].</param>
        /// <param name="useTransactionOnValueChange">if set to <c>true</c> [use transaction on value change].</param>
        public void TurnOnFor(DataObject element, 
            Func<FrameworkElement, RangeBase> horizontalRange, Func<FrameworkElement, RangeBase> verticalRange, 
            Action<DataObject, double> scrollHorizontally, 
            Action<DataObject, double> scrollVertically, 
            bool showScrollParts, bool useTransactionOnValueChange)
        {
            _useTransactionOnValueChange = useTransactionOnValueChange;
            _showScrollParts = showScrollParts;
            _currentViewer = null;
            _horizontalRange = horizontalRange;
            _verticalRange = verticalRange;
            // In this mode the range functions and the horizontal action are invoked without null
            // checks, so callers must supply them.
            _scrollHorizontally = scrollHorizontally;
            _scrollVertically = scrollVertically;
            _policy.DeactivateCurrentItem();
            _policy.ActivateOnItem(element);
        }

        /// <summary>
        /// Turns ON the ScrollViewer Scroll Bar Adorner.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="horizontalRange">The method for getting the horizontal range.</param>
        /// <param name="verticalRange">The method for getting the vertical range.</param>
        /// <param name="showScrollParts">if set to <c>true</c> [show scroll parts].</param>
        /// <param name="useTransactionOnValueChange">if set to <c>true</c> [use transaction on value change].</param>
        /// <param name="thumbSize">Size of the thumb.</param>
        public void TurnOnFor(DataObject element, 
            Func<FrameworkElement, RangeBase> horizontalRange, Func<FrameworkElement, RangeBase> verticalRange, 
            bool showScrollParts, bool useTransactionOnValueChange, int thumbSize)
        {
            // This is the only overload that sets the thumb size. The other overloads leave the
            // stored value unchanged.
            _thumbSize = thumbSize;
            TurnOnFor(element, horizontalRange, verticalRange, showScrollParts, useTransactionOnValueChange);
        }

        /// <summary>
        /// Turns OFF this instance.
        /// </summary>
        public void TurnOff()
        {
            _policy.DeactivateCurrentItem();
        }
        #endregion //Public methods

        #region Overrides
        /// <summary>
        /// One adorner instance is reused across activations. Clearing first means it is never
        /// added to Adorners twice.
        /// </summary>
        public override void Activate(DataObject model, FrameworkElement visual)
        {
            Adorners.Clear();
            if (null == _adorner)
            {
                _adorner = CreateAdorner();
            }

            // The checks run in order: a viewer wins over scroll actions, and scroll actions win
            // over plain ranges.
            if (null != _currentViewer)
            {
                _adorner.Configure(model, visual, _currentViewer(visual), _showScrollParts, _useTransactionOnValueChange);
            }
            else if (null != _scrollHorizontally)
            {
                // Only the horizontal action is tested. The vertical action is passed on as is and
                // may be null.
                _adorner.Configure(model, visual, _horizontalRange(visual), _verticalRange(visual), 
                    _scrollHorizontally, _scrollVertically, 
                    _showScrollParts, _useTransactionOnValueChange, _thumbSize);
            }
            else
            {
                // Either range function may be null here, and a null range is passed on as null.
                _adorner.Configure(model, visual, 
                    null != _horizontalRange ? _horizontalRange(visual) : null, 
                    null != _verticalRange ? _verticalRange(visual) : null, 
                    _showScrollParts, _useTransactionOnValueChange, _thumbSize);
            }

            Adorners.Add(_adorner);
        }
        #endregion //Overrides

        #region Protected methods
        /// <summary>
        /// Creates the adorner.
        /// </summary>
        /// <returns></returns>
        protected ScrollBarAdorner CreateAdorner()
        {
            return new ScrollBarAdorner(_services);
        }
        #endregion //Protected methods
    }
}

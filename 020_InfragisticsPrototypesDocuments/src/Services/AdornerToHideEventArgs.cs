using System;

namespace Infragistics.Prototypes.Documents.Services
{
    /// <summary>
    /// Data object for <see cref="AdornerHandlingServices"/> events
    /// </summary>
    public class AdornerToHideEventArgs : EventArgs
    {
        /// <summary>
        /// Compared by value against the AdornerHandlingServices constants; no check exists for
        /// BlankScreenInvitation.
        /// </summary>
        private readonly string _adornerType;

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="type">Adorner type <see cref="AdornerHandlingServices"/></param>
        public AdornerToHideEventArgs( string type)
        {
            _adornerType = type;
        }

        /// <summary>
        /// True if adorner type is <see cref="AdornerHandlingServices.SelectionAdorner"/>
        /// </summary>
        public bool IsSelectionAdorner()
        {
            return _adornerType == AdornerHandlingServices.SelectionAdorner;
        }

        /// <summary>
        /// True if adornert type is <see cref="AdornerHandlingServices.SelectionAdornerControlPoints"/>
        /// </summary>
        public bool IsSelectionAdornerControlPoints()
        {
            return _adornerType == AdornerHandlingServices.SelectionAdornerControlPoints;
        }

        /// <summary>
        /// True if adornert type is <see cref="AdornerHandlingServices.PropertyEditorAdorner"/>
        /// </summary>
        public bool IsPropertyEditorAdorner()
        {
            return _adornerType == AdornerHandlingServices.PropertyEditorAdorner;
        }
    }
}

using Infragistics.Prototypes.Model.Views.Interactions;
using System;

namespace Infragistics.Prototypes.Model.Views
{
    #region IVirtualElement

    /// <summary>
    /// Proxy to an element that can be either materialized or not materialized.
    /// </summary>
    public interface IVirtualElement
    {
        /// <summary>
        /// Returns the element if it is materialized; otherwise no element.
        /// </summary>
        ViewElement Get();

        /// <summary>
        /// created is set to true only when this call materialized the element.
        /// </summary>
        ViewElement GetOrCreate(out bool created);

        /// <summary>
        /// Finds the owning key frame by using the supplied lookup and parent test.
        /// </summary>
        KeyFrame GetOwner(Func<Infragistics.Models.Data.DataObject, KeyFrame> getOwner, Func<KeyFrame, KeyFrame, bool> isParentOf);
    }

    #endregion // IVirtualElement
}

using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Interface that can be implemented by an <see cref="IUIObject"/> that also provides custom bindings on a <see cref="DataObject"/>.
    /// </summary>
    /// <remarks>
    /// This enables virtualization and capturing bindings in a way that's outside the normal <see cref="IObjectFinder"/> mechanism. These methods must
    /// always be implemented together.
    /// 
    /// The custom bindings object is always passed through from the result of <see cref="GetCustomBindings"/>
    /// and all of these methods must be able to handle their data being null and not participate in bindings.
    /// 
    /// The implementation may hold onto the bindings during the <see cref="ApplyCustomBindings"/> calls, but must release them in <see cref="NotifyEndInvokeAction"/> if non-null.
    /// </remarks>
    public interface ICustomRender
    {
        /// <summary>
        /// Returns the number of bindings needed; 0 means don't call <see cref="ApplyCustomBindings"/> and that obj isn't handled by this implementor.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="customBindings">Some object that will be passed to the other methods; it can, but does not need to indicate if <paramref name="obj"/> is handled by this object.</param>
        /// <returns>The number of bindings needed by <paramref name="obj"/>. This may include bindings applied by other renderers in the chain of handling for <paramref name="obj"/>, but only
        /// those that are within the &quot;branch&quot; of rendering that this implementor is involved in.</returns>
        int GetCustomBindings(DataObject obj, out object customBindings);

        /// <summary>
        /// Called to apply the custom bindings that have been requested as described in <see cref="GetCustomBindings"/>.
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="customBindings">The object returned from <see cref="GetCustomBindings"/>.</param>
        /// <param name="context"></param>
        /// <param name="appliedBindings">All of the bindings applied during rendering.</param>
        /// <param name="offset">The location of the first binding that this implementor is handling.
        /// This will be greater than zero if other implementors have managed bindings within the rendering process for the item that this implementor is interested in.
        /// It will not point to any bindings for a different object even if they are part of the rendering of a child of this object.</param>
        /// <param name="renderContext"></param>
        /// <remarks>
        /// Other renderers may already have written to other parts of the array; those locations must not be changed.
        /// </remarks>
        void ApplyCustomBindings(DataObject obj, object customBindings, DataBindingContext context, DataBinding[] appliedBindings, int offset, IRenderContext renderContext);

        /// <summary> Indicates that any upcoming changes to data results should possibly result in syncState changes.</summary>
        void NotifyBeginInvokeAction(IRenderContext renderContext);

        /// <summary> Indicates that the current changes should rebind anything as needed.</summary>
        void NotifyEndInvokeAction();
    }
}

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Presentation;

namespace Infragistics.Prototypes.Controls.Views.Bindings
{
    /// <summary>
    /// Provides information on the rendering path used by a specific binding engine.
    /// </summary>
    public class EngineRender : ICustomRender
    {
        /// <summary>
        /// Initializes a new instance of the EngineRender class.
        /// </summary>
        /// <param name="applyBindings">True to apply any custom bindings. Otherwise, false.</param>
        public EngineRender(bool applyBindings)
        {
            // This flag is the only state the hook keeps; nothing else is stored per data object
            // or per render.
            this._applyBindings = applyBindings;
        }

        /// <summary>
        /// Readonly, so whether custom bindings were requested is fixed for the lifetime of the
        /// instance and cannot change between render passes.
        /// </summary>
        private readonly bool _applyBindings;

        /// <summary>
        /// Gets the size of a custom state object.
        /// </summary>
        /// <param name="obj">The data object for which to provide binding information.</param>
        /// <param name="customBindings">The custom bindings stored on the data object, or null if no bindings are stored.</param>
        /// <returns>The size of the current custom bindings object.</returns>
        public int GetCustomBindings(DataObject obj, out object customBindings)
        {
            // The out parameter must be assigned on every path, and null matches the documented
            // meaning that no bindings are stored on the data object, so callers get no state to
            // pass back to ApplyCustomBindings.
            customBindings = null;
            // The reported size is always zero, consistent with the null state object, whatever
            // data object is passed in.
            return 0;
        }

        /// <summary>
        /// Applies a custom state object to the the specified data bindings based at the specified offset.
        /// </summary>
        /// <param name="obj">The data object for which to provide binding information.</param>
        /// <param name="customBindings">The custom bindings state object to apply.</param>
        /// <param name="context">The context for which the custom bindings should apply.</param>
        /// <param name="appliedBindings">The resolved individual data bindings.</param>
        /// <param name="offset">The offset at which the local data bindings begin.</param>
        /// <param name="renderContext">The render context.</param>
        public void ApplyCustomBindings(
            DataObject obj,
            object customBindings,
            DataBindingContext context,
            DataBinding[] appliedBindings,
            int offset,
            IRenderContext renderContext)
        {

        }

        /// <summary>
        /// Notifies the context that invocations are about to be made with the specified
        /// custom state object.
        /// </summary>
        /// <param name="renderContext">The render context.</param>
        public void NotifyBeginInvokeAction(IRenderContext renderContext) {}

        /// <summary>
        /// Notifies the context that invocations have completed with the custom state object
        /// specified by an earlier call to <see cref="NotifyBeginInvokeAction"/>.
        /// </summary>
        public void NotifyEndInvokeAction() {}
    }
}

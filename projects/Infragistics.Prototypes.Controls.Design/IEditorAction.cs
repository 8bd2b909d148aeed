using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// A property-editor action whose user interface is loaded on demand.
    /// </summary>
    public interface IEditorAction
    {
        bool Loaded { get; }
        bool ShowSeparator { get; set; }

        /// <summary>
        /// Loads the editor action user interface. If everything loads fine, 
        /// callback is called and Loaded is set to true.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="callback"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns>False if there was an exception.</returns>
        bool Load(DataObject model, Action callback, Action<IEditorAction> reloadActionCallback = null);

        /// <summary>
        /// Unload follows a Load; Loaded reports which of the two happened last.
        /// </summary>
        void Unload();
    }
}

/*
 * Exposes composite-control checks of the scene's CompositeControlEditor to the view services.
 * Each method forwards directly to the editor.
 */
namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Interactions;

    /// <summary>
    /// Provides services for manipulating composite controls.
    /// </summary>
    public class CompositeControlsServices
    {
        #region Fields

        private readonly ViewDesignerServices _services;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeControlsServices"/> class.
        /// </summary>
        public CompositeControlsServices(ViewDesignerServices services)
        {
            this._services = services;
        }

        /// <summary>
        /// Read from SceneEditorServices on every access rather than stored, so callers always
        /// reach the editor currently held there.
        /// </summary>
        private CompositeControlEditor Editor
        {
            get
            {
                return this._services.SceneEditorServices.CompositeControlEditor;
            }
        }

        #endregion

        #region Methods

        #region Internal

        /// <summary>
        /// Asks the editor whether the given objects may be placed into container.
        /// </summary>
        internal bool CanMoveObjectsToContainer(IEnumerable<DataObject> objectsToMove, Control container)
        {
            return this.Editor.CanMoveObjectsToContainer(objectsToMove, container);
        }

        /// <summary>
        /// Asks the editor whether model may be selected as another part while editingObject is
        /// being edited.
        /// </summary>
        internal bool CanSelectOtherPart(DataObject model, ViewElement editingObject)
        {
            return this.Editor.CanSelectOtherPart(model, editingObject);
        }

        #endregion

        #endregion
    }
}

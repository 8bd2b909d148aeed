/*
 * Feeds the base key-frame monitor the editor's view document and current scene, read from the
 * editor on every access rather than cached. It reports itself enabled only while the editor's
 * undo manager has an active transaction.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions {
    internal class SceneEditorKeyFrameMonitor : KeyFrameMonitor {
        private readonly SceneEditor _editor;

        public SceneEditorKeyFrameMonitor(SceneEditor editor) {
            _editor = editor;
        }

        protected override DataDocument ViewDocument {
            get {
                return this._editor.ViewDocument;
            }
        }

        protected override Scene CurrentScene {
            get {
                return this._editor.CurrentScene;
            }
        }

        /// <summary>
        /// Reads the live transaction state each time, so enabling follows whether an undo
        /// transaction is currently open.
        /// </summary>
        protected override bool IsEnabled {
            get {
                return this._editor.DataUndoManager.ActiveTransaction != null;
            }
        }

        protected override ISet<Operation> GetIgnoredOperations() {
            return null;
        }
    }

}

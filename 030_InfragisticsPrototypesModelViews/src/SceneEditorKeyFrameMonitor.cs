/*
 * Adapts a SceneEditor to the KeyFrameMonitor base by forwarding its view document and current
 * scene, and reports itself enabled only while the editor's data undo manager has an active
 * transaction.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public class SceneEditorKeyFrameMonitor : KeyFrameMonitor
	{
		#region Members

		private readonly SceneEditor _editor;

		#endregion

		#region Constructors

		public SceneEditorKeyFrameMonitor(SceneEditor editor)
		{
			this._editor = editor;
		}

		#endregion

		#region Properties

		protected override DataDocument ViewDocument
		{
			get { return this._editor.ViewDocument; }
		}

		protected override Scene CurrentScene
		{
			get { return this._editor.CurrentScene; }
		}

		protected override bool IsEnabled
		{
			get { return this._editor.DataUndoManager.ActiveTransaction != null; }
		}

		protected override ISet<Operation> GetIgnoredOperations()
		{
			// Returns null instead of a set, so this monitor supplies no ignored operations of its
			// own.
			return null;
		}

		#endregion
	}
}

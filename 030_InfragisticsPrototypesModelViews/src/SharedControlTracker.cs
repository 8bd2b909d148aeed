/*
 * Scene operations tracker bound to one shared control; it reports operations as externally
 * applied while that control is applying its template. All mapping between view and scene
 * documents is inherited unchanged.
 */
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class SharedControlTracker : SceneOperationsTracker
	{
		private readonly Infragistics.Prototypes.Model.Views.SharedControl _sharedControl;

		public SharedControlTracker(DataDocument viewDocument, DataDocument sceneDocument, ITransactionManager manager, ISceneEditor editor, SharedControl sharedControl)
			: base(viewDocument, sceneDocument, manager, editor)
		{
			_sharedControl = sharedControl;
		}

		/// <summary>
		/// Read on each query, so it follows the control's current template-applying state.
		/// </summary>
		protected override bool IsExternallyAppliedOperation
		{
			get
			{
				return _sharedControl.IsApplyingTemplate;
			}
		}
	}
}

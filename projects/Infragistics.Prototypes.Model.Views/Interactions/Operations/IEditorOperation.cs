using System.Collections.Generic;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
	/// <summary>
	/// Corresponds to an operation performed by the user
	/// updating the view object model, the editing operations history
	/// the computed scene graph and the root keyframe of the target scene
	/// </summary>
	internal interface IEditorOperation
	{
		OperationType Kind { get; }

		Operation Definition { get; }

		IAppliedOperation AppliedOperation { get; }

		bool IsApplied { get; }

		void Rollback();

		/// <summary>
		/// Merge sees the shared context and the whole operation list, and returns whether it
		/// merged.
		/// </summary>
		bool Merge(IMergeContext context, IList<IEditorOperation> operations);

		/// <summary>
		/// Applying works from either an Operation definition or an ISceneEditor; both return an
		/// IAppliedOperation.
		/// </summary>
		IAppliedOperation Apply(Operation operation);
		IAppliedOperation Apply(ISceneEditor editor);

		void Update(IEditorOperation operation);
	}
}

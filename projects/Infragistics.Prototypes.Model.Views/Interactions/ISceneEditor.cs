/*
 * Declares the editor that operations apply against. It exposes content, root, current keyframe,
 * keyframe lookup and undo flags. Applied operations can be added, removed, or inserted or moved
 * before another with an index hint, and these calls return an int. Editor operations are cached
 * and looked up by their Operation, and view objects are created from others.
 */
using Infragistics.Prototypes.Model.Views.Operations;
using InfragisticsData = Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal interface ISceneEditor
	{
		bool IsApplyingInternalOperations { get; }
		bool IsUndoSupported { get; }
		ViewElement Content { get; }
		ViewElement Root { get; }
		KeyFrameInstance CurrentKeyFrame { get; }
		KeyFrame GetKeyFrame(InfragisticsData.DataObject obj, bool throwIfNotFound = true);
		int AddOperation(IAppliedOperation result);
		int InsertOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex);
		void RemoveOperation(IAppliedOperation operation);
		int MoveOperation(IAppliedOperation operation, IAppliedOperation before, int hintIndex);
		void AddCachedOperation(IEditorOperation editorOperation);
		IEditorOperation GetCachedOperation(Operation operation);
		InfragisticsData.DataObject CreateViewObject(InfragisticsData.DataObject viewObject);
	}
}

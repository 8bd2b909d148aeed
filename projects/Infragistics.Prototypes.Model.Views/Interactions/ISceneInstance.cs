/*
 * Defines a scene applied to a view element, with its bind scope, the operations applied under it,
 * a tree of parent and child scenes, and a lookup from source data objects to scene objects.
 * Scenes are added to and removed from a parent one at a time.
 */
using System.Collections.Generic;
using Infragistics.Models;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Data;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	public interface ISceneInstance
	{
		string Id { get; }
		ViewElement Owner { get; }
		ViewElement Trigger { get; }

		IBindScope BindScope { get; }

		IEnumerable<IAppliedOperation> AppliedOperations { get; }

		IEnumerable<ISceneInstance> Children { get; }
		ISceneInstance Parent { get; }

		void AddChildScene( ISceneInstance scene );
		bool RemoveChildScene( ISceneInstance scene );

		void CompleteApply();
		/// <summary>
		/// Rollback returns nothing, so its end is reported through onEnded.
		/// </summary>
		void Rollback( bool applyTransition, double speedUp, RollbackOption rollbackOption, Callback onEnded );

		DataObject GetSceneMapping( DataObject source );
		void SetSceneMapping( DataObject source, DataObject obj );

		void AddAppliedOperation( IAppliedOperation operation );
	}

	public enum RollbackOption
	{
		AllChildren,
		ExclusiveChildren,
		Scene
	}
}

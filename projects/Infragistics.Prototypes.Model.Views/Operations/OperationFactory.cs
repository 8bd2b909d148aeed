using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Factory class to create specialized operation instances.
	/// </summary>
	public static class OperationFactory
	{
		#region Set
		/// <summary>
		/// Creates a new instance of the <see cref="Set"></see> class.
		/// </summary>
		/// <param name="root">The root of the scene. Used to build the target value.</param>
		/// <param name="sceneTarget">The target object of the operation. For the operation to be applied must be present in the root's children.</param>
		/// <param name="property">DataProperty to set on the target</param>
		/// <param name="value">Value of the property</param>
		/// <returns>The newly create operation instance.</returns>
		/// <exception cref="System.ArgumentNullException">sceneTarget or property is null</exception>
		public static Set Set(ViewElement root, ViewElement sceneTarget, DataProperty property, Object value)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");
			DataContract.NotNull(property, "property");

			var instance = new Set
				{
					Target = GetTarget(root, sceneTarget),
					Property = property
				};

			instance.SetValue(value);

			return instance;
		}
		#endregion //Set

        #region Remove
        /// <summary>
		/// Creates a new instance of the <see cref="Remove"></see> class
		/// </summary>
		/// <returns>The newly create operation instance.</returns>
		/// <exception cref="System.ArgumentNullException">sceneCollection or removedItem is null</exception>
        public static Remove Remove(String scope, IDataCollection sceneCollection, Object removedItem)
        {
			DataContract.NotNull(sceneCollection, "sceneCollection");
			DataContract.NotNull(removedItem, "removedItem");

			// An element removal names the element itself and leaves Property and Item null.
			// OperationSearchComparer matches Remove operations only in that form.
			var removedElement = removedItem as ViewElement;

			if (removedElement != null)
			{
				return new Remove
				{
					Target = ObjectReference.Combine(scope, removedElement.Id),
				};
			}

			// Non-element items are addressed through their owning collection. The cast throws if
			// the owner is not a ViewElement.
			var ownerElement = (ViewElement)sceneCollection.OwnerObject;
            
			var ownerTarget = ObjectReference.Combine(scope, ownerElement.Id);
			
			var objectItem = removedItem as DataObject;
			if (objectItem != null)
			{
				// A DataObject item is stored as a clone, so the recorded operation does not hold
				// the live scene object.
				removedItem = objectItem.Clone(true);
			}
			
			return new Remove
			{
				Target = ownerTarget,
				Property = sceneCollection.OwnerProperty,
				Item = removedItem
			};
        }
		#endregion //Remove

		#region Move
		/// <summary>
		/// Creates a new instance of the <see cref="Move"></see> class.
		/// </summary>
		/// <returns>The newly create operation instance.</returns>
		/// <exception cref="System.ArgumentNullException">sceneTarget is null</exception>
		public static Move Move(String oldScope /* can represent different things - Current position, name scope, root */, 
			String newScope /*can represent different things - Current position, name scope, root */,
			ViewElement sceneTarget, OptionalPosition toPosition, IContainer at = null, ViewElement before = null, Boolean top = false)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");

			String target= ObjectReference.Combine(oldScope, sceneTarget.Id);

			// An absent destination or anchor is stored as an empty string, not null.
			String destination = at != null ? ObjectReference.Combine(newScope, at.Control.Id) : String.Empty;
			String beforeDestination = before != null ? ObjectReference.Combine(newScope, before.Id) : String.Empty;

			return new Move
				{
					Target = target,
					To = toPosition,
					At = destination,
					Before = beforeDestination,
					Top = top
				};
		}
		#endregion //Move

		#region Resize
		public static Resize Resize(ViewElement root,  Control sceneTarget, int width, int height)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");

			return new Resize
				{
					Target = GetTarget(root, sceneTarget),
					To = new Dimensions(width, height)
				};
		}
		#endregion //Resize

		#region Add
		/// <summary>
		/// Creates a new instance of the add operation.
		/// </summary>
		public static Add Add(ViewElement root, IDataCollection collection, Object addedItem, ViewElement before = null)
		{
			DataContract.NotNull(collection, "collection");
			DataContract.NotNull(addedItem, "addedItem");

			String target;
			DataProperty property;
			GetCollectionTarget(root, collection, out target, out property);

			var instance = new Add
			{
				Target = target,
				Property = property,
				Before = before != null ? GetTarget(root, before) : String.Empty,
				Item = addedItem
			};

			return instance;
		}
		#endregion //Add

		#region Auxilary

        #region GetCollectionTarget
		internal static void GetCollectionTarget(ViewElement root, IDataCollection collection, out String target, out DataProperty property)
		{
			var collectionOwner = collection.OwnerObject;
			var collectionOwnerProperty = collection.OwnerProperty;

			// When the collection belongs to a recorded Add, Remove or Set, the new operation
			// reuses that operation's target and property. This makes it point at the same place
			// in the scene.
			var operation = collectionOwner as Operation;
			if (operation != null)
			{
				switch (operation.OperationType)
				{
					case OperationType.Add:
						target = operation.Target;
						property = ((Add)operation).Property;
						return;

					case OperationType.Remove:
						target = operation.Target;
						property = ((Remove)operation).Property;
						return;

					case OperationType.Set:
						target = operation.Target;
						property = ((Set)operation).Property;
						return;
				}
			}

			// Any other owner, including other operation types, is cast to ViewElement and throws
			// if it is not one.
			target = GetTarget(root, (ViewElement)collectionOwner);
			property = collectionOwnerProperty;
		}
		#endregion //GetCollectionTarget

        #region GetTarget
		/// <summary>
		/// Gets the target reference of the target element
		/// </summary>
        private static String GetTarget(ViewElement namescopeRoot, ViewElement target)
        {
			return ObjectReference.Build(namescopeRoot, target);
        }
        #endregion //GetTarget

		#endregion //Auxilary
	}
}

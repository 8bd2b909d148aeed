using System;
using Infragistics.Models.Data;

using Infragistics.Prototypes.Extensions.PrototypeExtensionMethods;

using Whole = Infragistics.Prototypes.Model.Primitives.Whole;


namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Exposes methods for creating operations within the <see cref="Operation"/> hierarchy.
	/// </summary>
	public static class OperationFactory
	{
		#region Set

		/// <summary>
		/// Creates a Set operation which assigns a specified value to a specified property.
		/// </summary>
		/// <param name="root">Serves as the root to created qualified operation targets.</param>
		/// <param name="sceneTarget">The target of the operation</param>
		/// <param name="property">The property identified for the set operation.</param>
		/// <param name="value">The value to use for the set operation.</param>
		/// <returns>An instance of the Set operation with the specified values applied.</returns>
		public static Set Set(ViewElement root, ViewElement sceneTarget, DataProperty property, object value)
		{
			// The root is not checked, because GetTarget builds the reference relative to whatever
			// root is given.
			DataContract.NotNull(sceneTarget, "sceneTarget");
			DataContract.NotNull(property, "property");

			var op = new Set
			{
				Target = GetTarget(root, sceneTarget),
				Property = property
			};
			// The value is applied after Property has been assigned in the initializer.
			op.SetValue(value);

			return op;
		}

		#endregion //Set

		#region Remove

		/// <summary>
		/// Creates a Remove operation
		/// </summary>
		/// <param name="scope">	The scope for the target.</param>
		/// <param name="sceneCollection">The collection where the object must be removed.</param>
		/// <param name="removedItem">The item to be removed from the collection.</param>
		/// <returns>A Remove operation object.</returns>
		public static Remove Remove(string scope, IDataCollection sceneCollection, object removedItem)
		{
			DataContract.NotNull(sceneCollection, "sceneCollection");
			DataContract.NotNull(removedItem, "removedItem");

			// Removing a ViewElement targets the element itself by id. Any other item is addressed
			// through the collection owner, its property and the item.
			var removedElement = removedItem as ViewElement;
			if (removedElement != null)
			{
				return new Remove()
				{
					Target = ObjectReference.Combine(scope, removedElement.Id)
				};
			}

			// The collection owner must be a ViewElement, otherwise this cast throws.
			var owner = (ViewElement)sceneCollection.OwnerObject;
			var target = ObjectReference.Combine(scope, owner.Id);
			var item = removedItem as DataObject;
			if (item != null)
			{
				// The operation keeps the result of Clone(true) for DataObject items; items of any
				// other type are stored as they are.
				removedItem = item.Clone( true );
			}

			return new Remove()
			{
				Target = target,
				Property = sceneCollection.OwnerProperty,
				Item = removedItem
			};
		}
		#endregion //Remove

		#region Move Operation

 /// <summary>
		/// Creates a Move operation
		/// </summary>
		/// <param name="oldScope">The old scope for this element.</param>
		/// <param name="newScope">The new scope for this element.</param>
		/// <param name="sceneTarget">The target of the operation.</param>
		/// <param name="toPosition">The position coordinates for the move.</param>
		/// <param name="at">The new parent.</param>
		/// <param name="before">The element before which the sceneTarget would come.</param>
        /// <param name="top">Whether the sceneTarget should be on top of the other elements or not.</param>
		/// <returns>A Move operation object.</returns>
		public static Move Move(string oldScope, string newScope, ViewElement sceneTarget, Primitives.OptionalPosition toPosition, IContainer at = null, ViewElement before = null, bool top = false)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");

			// The target is qualified with oldScope, while At and Before use newScope because they
			// name elements at the destination.
			var target = ObjectReference.Combine(oldScope, sceneTarget.Id);

			return new Move()
			{
				Target = target,
				To = toPosition,
				At = at != null ? ObjectReference.Combine(newScope, at.Control.Id) : String.Empty,
				Before = before != null ? ObjectReference.Combine(newScope, before.Id) : String.Empty,
				Top = top
			};
		}
		#endregion //Move Operation

		#region Resize Operation

 /// <summary>
		/// Creates a Resize operation
		/// </summary>
		/// <param name="root">Serves as the root to created qualified operation targets.</param>
		/// <param name="sceneTarget">The object which is being resized.</param>
		/// <param name="width">The new width of the object</param>
		/// <param name="height">The new height of the object.</param>
		/// <returns>A Resize operation object.</returns>
		public static Resize Resize(ViewElement root, Control sceneTarget, int width, int height)
		{
			DataContract.NotNull(sceneTarget, "sceneTarget");

			var op = new Resize()
			{
				Target = GetTarget(root, sceneTarget),
				To = new Infragistics.Prototypes.Model.Primitives.Dimensions(width, height)
			};

			return op;

		}
		#endregion //Resize Operation

		#region Add Operation

 /// <summary>
		/// Creates an Add operation
		/// </summary>
		/// <param name="root">Serves as the root to created qualified operation targets.</param>
		/// <param name="collection">The collection where we'll be adding.</param>
		/// <param name="addedItem">The item to be added.</param>
		/// <param name="before">The element, before which we'll be adding. Could be null.</param>
		/// <returns>A Remove operation object.</returns>
		public static Add Add(ViewElement root, IDataCollection collection, object addedItem, ViewElement before)
		{
			DataContract.NotNull(collection, "collection");
			DataContract.NotNull(addedItem, "addedItem");

			string target;
			DataProperty prop;
			// The target and property come from the collection owner, or from the operation that
			// owns the collection.
			GetCollectionTarget(root, collection, out target, out prop);

			var op = new Add()
			{
				Target = target,
				Property = prop,
				Before = before != null ? GetTarget(root, before) : String.Empty,
				Item = addedItem
			};

			return op;
		}
       #endregion //Add Operation
		#region Private Members

        internal static void GetCollectionTarget(ViewElement root, IDataCollection collection, out string target, out DataProperty property)
		{
			DataObject o = collection.OwnerObject;
			DataProperty prop = collection.OwnerProperty;
			Operation op = o as Operation;

			// When the collection belongs to an Add, Remove or Set operation, the new Add reuses
			// that operation's target and property. Other operation kinds fall through to the
			// ViewElement cast below.
			if (op != null)
			{
				switch (op.OperationType)
				{
					case OperationType.Add:
						target = op.Target;
						property = ((Add)op).Property;
						return;
					case OperationType.Remove:
						target = op.Target;
						property = ((Remove)op).Property;
						return;
					case OperationType.Set:
						target = op.Target;
						property = ((Set)op).Property;
						return;
				}
			}

			// A non-operation owner must be a ViewElement, otherwise this cast throws.
			target = GetTarget(root, (ViewElement)o);
			property = prop;
		}

		private static string GetTarget(ViewElement namescopeRoot, ViewElement target)
		{
			return ObjectReference.Build(target, namescopeRoot);
		}
		#endregion //Private Members
	}
}

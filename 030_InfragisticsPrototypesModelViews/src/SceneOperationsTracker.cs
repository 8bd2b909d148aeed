/*
 * Maps data objects in both directions between a view document and its scene document, on top of
 * the base operations tracker. ToSceneObject starts in the scene view's bind scope. When that
 * lookup fails, it climbs to the enclosing operation's shared control and retries in that
 * control's bind scope, then replaces template parts with their instance parts. ToViewObject maps
 * collections through their owner, otherwise uses the control map or document membership, and
 * finally falls back to template objects. Both throw ArgumentException when nothing is found,
 * unless throwIfNotFound is false, in which case they return null.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Templates;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class SceneOperationsTracker : OperationsTracker
	{
		private readonly DataDocument _viewDocument;
		private readonly DataDocument _sceneDocument;

		public SceneOperationsTracker(DataDocument viewDocument, DataDocument sceneDocument, ITransactionManager manager, ISceneEditor editor)
			: base(manager, editor)
		{
			_viewDocument = viewDocument;
			_sceneDocument = sceneDocument;
		}

		/// <summary>
		/// Bind scope of the scene document's root view; the public ToSceneObject always begins its
		/// search here.
		/// </summary>
		public IBindScope SceneBindScope { get { return SceneView.BindScope; } }
		public View View { get { return (View)_viewDocument.RootObject; } }
		public View SceneView { get { return (View)_sceneDocument.RootObject; } }

		public override T ToSceneObject<T>(T viewObject, bool throwIfNotFound = true)
		{
			return ToSceneObject<T>(this.SceneBindScope, viewObject, throwIfNotFound);
		}

		public override T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true)
		{
			DataContract.NotNull(sceneObject, "sceneObject");
			T result = null;

			// lists don't map
			var list = sceneObject as IDataCollection;
			// A collection held by a collection-typed property is mapped by mapping its owner to
			// the view side and reading the same property there.
			if (list != null &&
				list.OwnerObject != null && list.OwnerProperty.Type.IsCollection)
			{
				var owner = ToViewObject(list.OwnerObject, throwIfNotFound);
				result = (T)list.OwnerProperty.GetValue(owner);
			}
			else
			{
				result = ControlMap.GetSceneMapping(sceneObject);
				if (result == null && _viewDocument.Contains(sceneObject))
				{
					result = sceneObject;
				}
			}


			// A template instance maps back to its template object; if that object also lives in
			// the scene document, it is mapped again recursively.
			if (result == null && Templates.Templates.IsTemplateInstance(sceneObject))
			{
				var templateObject = Templates.Templates.ToTemplateObject(sceneObject);
				if (templateObject != null)
				{
					if (!_sceneDocument.Contains(templateObject))
					{
						result = templateObject;
					}
					else
					{
						result = ToViewObject(templateObject, throwIfNotFound);
					}
				}
			}


			if (result == null)
			{
				if (throwIfNotFound)
					throw new ArgumentException(EX.ViewObjectNotFound);
			}

			return result;
		}

		private T ToSceneObject<T>(IBindScope bindScope, T viewObject, bool throwIfNotFound = true)
			where T : DataObject
		{
			DataContract.NotNull(viewObject, "viewObject");
			if (viewObject == this.View)
				return SceneView as T; // Uber-hackster!

			if (_sceneDocument.Contains(viewObject))
				return viewObject;

			var result = bindScope.ToSceneObject(viewObject, null, false);

			// if we didn't find it, it might be in a different bind scope now because of binding changes.
			// so let's get the root of the scene collection instead to see where the element would be
			if (result == null)
			{
				// The nearest Operation ancestor matters only when its parent is a SharedControl;
				// that control is mapped first so the retry can use its instance's bind scope.
				var root = _viewDocument.GetAncestors<Operations.Operation>(viewObject, true).FirstOrDefault();
				if (root != null)
				{
					var owner = root.ParentElement as SharedControl;
					if (owner != null)
					{
						var mapping = ToSceneObject(bindScope, owner, throwIfNotFound);
						if (mapping != null)
						{

							var otherBindScope = DataBindingResolver.GetBindScope(mapping.Instance, false);
							// Retrying only in a different scope keeps the recursion from looping
							// on the same bind scope.
							if (otherBindScope != null && otherBindScope != bindScope)
							{
								return ToSceneObject(otherBindScope, viewObject, throwIfNotFound);
							}
						}
					}
				}
			}


			if (result != null && Templates.Templates.IsTemplatePart(result, false))
			{
				// make sure that any shared part in the hierarchy
				// corrects the scene object to the instance part


				var part = result as ViewElement;
				while (part != null)
				{
					var shared = part as SharedPart;
					if (shared != null)
					{
						result = Templates.Templates.ToInstanceObject(shared, result);
						break;
					}

					part = part.ParentElement;
				}
			}


			if (result == null)
			{
				if (throwIfNotFound)
					throw new ArgumentException(EX.SceneObjectNotFound);
			}

			return result;
		}
	}
}

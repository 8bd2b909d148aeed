/*
 * Translates objects from a scene document into their counterparts in a view document, on top of
 * the OperationsTracker base. The tracker holds both documents and exposes the root View of each,
 * plus the scene view's bind scope. ToViewObject tries three routes in turn: collection ownership,
 * the base class's control map or direct membership in the view document, and then template
 * resolution.
 */
using Infragistics.Models.Data;
using Operation = Infragistics.Prototypes.Model.Views.Operations.Operation;
using System;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Operations;
using Template = Infragistics.Prototypes.Model.Views.Templates.Templates;
namespace Infragistics.Prototypes.Model.Views.Interactions {
	internal class SceneOperationsTracker : OperationsTracker {
		private readonly DataDocument _viewDocument;
		private readonly DataDocument _sceneDocument;


		public SceneOperationsTracker(DataDocument viewDocument, DataDocument sceneDocument, ITransactionManager manager, ISceneEditor editor)
			: base(manager, editor) {
			_viewDocument = viewDocument;
			_sceneDocument = sceneDocument;
		}

		public IBindScope SceneBindScope {
			get { return this.SceneView.BindScope; }
		}

		public View View {
			get {
				return (View)_viewDocument.RootObject;
			}
		}

		public View SceneView {
			get {
				return (View)_sceneDocument.RootObject;
			}
		}

		public override T ToViewObject<T>(T sceneObject, bool throwIfNotFound = true) {
			DataContract.NotNull(sceneObject, "sceneObject");

			T result;

			// check if the coll is part of the document
			var coll = sceneObject as IDataCollection;

			// A collection owned through a collection property is resolved by mapping its owner to
			// the view and reading the same property there.
			if (coll != null && coll.OwnerObject != null && coll.OwnerProperty.Type.IsCollection) {
				var ownerObject = this.ToViewObject(coll.OwnerObject, throwIfNotFound);
				result = (T)coll.OwnerProperty.GetValue(ownerObject);
			}
			else {
				// see if seconary mapping exists to cross with view space
				result = ControlMap.ToSourceObject(sceneObject);

				// An object already in the view document maps to itself.
				if (result == null && _viewDocument.Contains(sceneObject)) {
					result = sceneObject;
				}
			}

			// For a template instance, a template object outside the scene document is returned as
			// is. One inside it is mapped again recursively. A null template object leaves the
			// result null.
			if (result == null && Templates.Templates.IsTemplateInstance(sceneObject)) {
				var templateObject = Templates.Templates.ToTemplateObject(sceneObject);

				if (templateObject == null) {
					// this means that the instance is the template of other scene
					// which is not current scene
				}
				else if (!_sceneDocument.Contains(templateObject)) {
					result = templateObject;
				}
				else {
					result = this.ToViewObject(templateObject, throwIfNotFound);
				}
			}

			// When nothing matched, the result is either this exception or null.
			if (result == null && throwIfNotFound) {
				throw DataContract.RaiseArgumentException("viewObject", "View object was not found.");
			}

			return result;
		}

		/// <summary>
		/// The documents come in through the constructor, so no setup is done here.
		/// </summary>
		public override void Initialize() { }
	}
}

using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Templates;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.Model.Views {
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public abstract partial class SharedControl : Infragistics.Prototypes.Model.Views.Control, IPublicRaiseEvent, IBindScopeRoot {
		ITemplateInstance _templateInstance;
		IBindScope _bindScope;

		
		protected abstract void ApplyTemplate(out ITemplateInstance templateInstance);

		protected abstract IBindScope CreateBindScope();

		public IBindScope BindScope {
			get { return _bindScope ?? (_bindScope = CreateBindScope()); }
		}

		void IPublicRaiseEvent.Raise<TArgs>(DataEvent evnt, TArgs args) {
			base.Raise(evnt, args);
		}

		public bool IsApplyingTemplate {
			get { return _templateInstance != null && _templateInstance.IsApplyingTemplate; }
		}

		public IEnumerable<IAppliedOperation> AppliedCustomizations {
			get {
				if (_templateInstance != null) {
					return _templateInstance.AppliedCustomizations;
				}

				return DataPool.Empty<IAppliedOperation>();
			}
		}

		ViewElement IBindScopeRoot.Control => this;
		ViewElement IBindScopeRoot.Content => Instance;

		protected ITemplateInstance TemplateInstance => _templateInstance;

		IEditableTemplateInstance EditableTemplateInstance {
			get {
				var result = _templateInstance as IEditableTemplateInstance;
				if (result == null) {
					throw new InvalidOperationException();
				}
				return result;
			}
		}

		public static bool IsCustomization(Operation operation) {
			DataContract.NotNull(operation, "operation");
			return 
				operation.KeyFrame == null && 
				operation.ParentProperty != null && 
				operation.ParentProperty == CustomizationsProperty;
		}

		public T GetChild<T>(string name) where T : ViewElement {
			if (_bindScope == null) {
				throw new InvalidOperationException(SR.SharedControlDoesntHaveARepresentation);
			}

			return DataBindingResolver.GetBindScope(this, true).Resolve(name, true, false) as T;
		}

		public bool Reapply() {
			if (_templateInstance == null) {
				return false;
			}
			
			_templateInstance.Reapply();
			NotifyTemplateApplied();
			return true;
		}

		public void ApplyTemplate(bool forced = false) {
			if (_templateInstance == null || forced) {
				_bindScope = null;
				ApplyTemplate(out _templateInstance);
				Instance = _templateInstance != null ? _templateInstance.Value : null;
				NotifyTemplateApplied();
			}
		}

		internal void InsertAppliedCustomization(int index, IAppliedOperation result) {
			EditableTemplateInstance.InsertAppliedCustomization(index, result);
		}

		internal void RemoveAppliedCustomization(int index) {
			EditableTemplateInstance.RemoveAppliedCustomization(index);
		}

		internal T CreateTemplateObjectFromInstance<T>(ISceneInstance currentScene, T dataObject) where T : DataObject {
			return EditableTemplateInstance.CreateTemplateObjectFromInstance(currentScene, dataObject);
		}

		internal virtual void TemplateReapplied() {
		}

		// Invalid customizations, MoveAppliedCustomization, the key-frame form and TemplateApplied

		/// <summary>
		/// Gets the customizations that could not be applied.
		/// </summary>
		public IEnumerable<Operation> InvalidCustomizations {
			get {
				if (_templateInstance == null || _templateInstance.Value == null) {
					IBindScopeRoot root = GetBindScopeRoot(false);
					return root == null ? this.Customizations : root.BindScope.ToViewObject<SharedControl>(this).Customizations;
				}
				return _templateInstance.InvalidCustomizations;
			}
		}

		internal int MoveAppliedCustomization(int fromIndex, int toIndex) {
			return EditableTemplateInstance.MoveAppliedCustomization(fromIndex, toIndex);
		}

		internal T CreateTemplateObjectFromInstance<T>(IKeyFrameInstance keyFrameInstance, T dataObject) where T : DataObject {
			return EditableTemplateInstance.CreateTemplateObjectFromInstance<T>(keyFrameInstance, dataObject);
		}

		public event EventHandler<EventArgs> TemplateApplied;

		void NotifyTemplateApplied() {
			if (TemplateApplied != null) TemplateApplied(this, EventArgs.Empty);
		}

		protected override void SetParent(DataObject parent, DataProperty property) {
			if (_templateInstance != null) {
				var session = this.ParentElement;
				base.SetParent(parent, property);
				if (this.ParentElement != session) {
					Reapply();
				}
			} else {
				base.SetParent(parent, property);
			}
		}
	}
}

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Expressions;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.UX;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
	/// <summary>
	/// Base type for all <see cref="ViewDesignerServices"/> supported <see cref="EditorAction"/> types.
	/// </summary>
	public abstract class ViewDesignerEditorAction : EditorAction
	{
		/// <summary>
		/// Initializes a new <see cref="ViewDesignerEditorAction"/>.
		/// </summary>
		/// <param name="services"></param>
		protected ViewDesignerEditorAction(ViewDesignerServices services)
		{
            // Assigned once here, so every derived action reaches the designer through this single
            // set of services.
            this.Services = services;
		}

		/// <summary>
		/// Gets the current <see cref="ViewDesignerServices"/> in effect.
		/// </summary>
		protected ViewDesignerServices Services { get; private set; }
	}

    /// <summary>
    /// Specifies the context-panel editor action which should not be displayed if the current selection can't be selected.
    /// </summary>
    public abstract class SelectableElementEditorActionBaseViewModel : ViewDesignerEditorAction
    {
        /// <summary>
        /// Initializes a new <see cref="SelectableElementEditorActionBaseViewModel"/>.
        /// </summary>
        protected SelectableElementEditorActionBaseViewModel(ViewDesignerServices services)
            : base(services)
        {

        }

        /// <summary>
        /// Overridden. Checks whether the model is selectable, otherwise returns false.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="reloadActionCallback">The reload action callback.</param>
        /// <returns></returns>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
			// Unselectable models never reach OnLoading, so derived actions can assume a
			// selectable model. Returning false hides the action.
			if (!Services.IsSelectable(model))
			{
				return false;
			}
			
			return OnLoading(model, reloadActionCallback);
        }

		/// <summary>
		/// Called when loading the action for the specified model.
		/// </summary>
		/// <param name="model"></param>
		/// <param name="reloadActionCallback"></param>
		/// <returns></returns>
	    protected abstract bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback);
    }
	
	/// <summary>
	/// Encapsulates an action for adding an item to an <see cref="ItemsControl"/>.
	/// </summary>
	public class AddItemEditorAction : SelectableElementEditorActionBaseViewModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AddItemEditorAction"/>.
		/// </summary>
		public AddItemEditorAction(ViewDesignerServices services)
			: base(services)
		{
            this.Description = SR.AddItemAction; 
            this.Tooltip = SR.CtxPanelAddItemTooltip;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets model which should be updated.
		/// </summary>
		protected DataObject Model { get; private set; }

		#endregion

		#region Overridden methods

		/// <summary>
		/// Clears the current model.
		/// </summary>
		public override void Unload()
		{
			Model = null;
		}

		/// <summary>
		/// Adds an item to the current <see cref="ItemsControl"/>.
		/// </summary>
		/// <param name="insideTransaction"></param>
		public override void Execute(bool insideTransaction)
		{
			// InsertLast runs only after the model has been opened for editing. If TryBeginEdit
			// fails, nothing is added.
			if (Services.ControlDesignServices.TryBeginEdit(Model))
		    {
		        Services.ControlDesignServices.InsertLast(insideTransaction);
		    }
		}

        /// <summary>
        /// See base for description
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            // Clears any earlier model before storing the new one. Selectability was already
            // checked in Load, so loading always succeeds here.
            Unload();

            Model = model;

			return true;
        }

		#endregion
	}

    /// <summary>
    /// Provides an editor action for adding/removing an element to/from a container.
    /// </summary>
    public class AddToRemoveFromContainerAction : ViewDesignerEditorAction
    {
        #region Members

        /// <summary>
        /// The view-object counterpart of Model. While loaded, both objects carry the
        /// ModelPropertyChanged handler, and Unload must detach both.
        /// </summary>
        private DataObject _viewModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new <see cref="AddToRemoveFromContainerAction"/>.
        /// </summary>
        /// <param name="services"></param>
        public AddToRemoveFromContainerAction(ViewDesignerServices services)
            : base(services)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the control the action applies to.
        /// </summary>
        protected Control Model { get; set; }

        /// <summary>
        /// Gets or sets whether the control is inside the container currently being edited.
        /// </summary>
        protected bool InsideEditingContainer { get; set; }

        #endregion

        #region Overridden methods

        /// <summary>
        /// Returns true if the <see cref="AddToRemoveFromContainerAction.Model"/> is a <see cref="Control"/>, 
        /// otherwise will hide the current action this way preventing confusion when using property editor.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool Load(DataObject model, Action<EditorAction> reloadActionCallback = null)
        {
            // Detaches handlers from the previous model and view object, so a reloaded action
            // stops listening to the old selection.
            Unload();

            // Models that are not a Control return false here, which hides the action.
            Model = model as Control;
            if (Model == null)
                return false;

            // UpdateState must run before ShouldActivate, because ShouldActivate branches on the
            // InsideEditingContainer flag that UpdateState sets.
            UpdateState();
            if (!ShouldActivate(Model))
                return false;

            // Handlers are attached only after every check has passed, so an early return leaves
            // nothing subscribed.
            _viewModel = Services.SceneEditorServices.ToViewObject(model, false);
            if (_viewModel == null)
                return false;

            // Jump into the ViewObject space and listen to relevant changes.
            _viewModel.PropertyChanged += ModelPropertyChanged;
            // Lock and parent changes may be raised on either object, so both objects route to the
            // same handler.
            model.PropertyChanged += ModelPropertyChanged;

            return true;
        }
        private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            // Only locking and re-parenting can change whether the element is inside the container
            // or may be moved, so only these recompute the state.
            if (e.Property == ControlExtensions.LockedExtensionProperty ||
				e.Property == ViewElement.ParentElementProperty)
                UpdateState();
        }

        /// <summary>
        /// Detaches from the current model.
        /// </summary>
        public override void Unload()
        {
            // Safe to call repeatedly, because both references are null-checked before detaching.
            if (_viewModel != null)
                _viewModel.PropertyChanged -= ModelPropertyChanged;

            if (Model != null)
                Model.PropertyChanged -= ModelPropertyChanged;

            _viewModel = null;
            Model = null;
        }
        /// <summary>
        /// Will either remove or add the selected element to the currently selected container.
        /// </summary>
        /// <param name="insideTransaction"></param>
        public override void Execute(bool insideTransaction)
        {
            // The direction comes from the flag as last computed by UpdateState: inside means
            // remove, outside means add.
            if (InsideEditingContainer)
            {
                RemoveElement(insideTransaction);
            }
            else
            {
                AddElement(insideTransaction);
            }

            // Update the state after modifying the container to be sure that the comman gets up to date.
            UpdateState();

            // Returns focus to the design surface, so keyboard editing continues after the click.
            Services.FocusDesignSurface();
        }
        /// <summary>
        /// Adds the view element to the container.
        /// </summary>
        public virtual void AddElement(bool insideTransaction)
        {
            Action transactionalWork = () =>
            {
                Services.ContainerEditServices.AddChildToCurrentContainer(Model);
            };

            // Inside an outer transaction the work runs directly instead of opening a nested one.
            // Otherwise it gets its own named transaction.
            if (!insideTransaction)
                Services.ExecuteInsideTransaction(SR.TransactionAddElementToContainer, transactionalWork);
            else
                transactionalWork();
        }
        /// <summary>
        /// Removes the view element from the container.
        /// </summary>
        public virtual void RemoveElement(bool insideTransaction)
        {
            Action transactionalWork = () =>
            {
                Services.ContainerEditServices.RemoveChildFromCurrentContainer(Model);
            };

            if (!insideTransaction)
                Services.ExecuteInsideTransaction(SR.TransactionRemoveElementFromContainer, transactionalWork);
            else
                transactionalWork();
        }
        /// <summary>
        /// Updates the state of the editor action based on the selected element and container.
        /// </summary>
        protected virtual void UpdateState()
        {
            // Nothing to update
            if (Model == null)
                return;

            // No container to add elements to or remove from
            if (Services.ContainerEditServices.CurrentContainer == null)
                return;

            // The element counts as inside whenever the current container's control is any
            // ancestor of it, not only its direct parent.
            InsideEditingContainer = Services.TreeHelper.IsAncestor(
                Services.ContainerEditServices.CurrentContainer.Control, Model);

            string name = Services.ContainerEditServices.RootContainerDescription;

            Description = (InsideEditingContainer) ?
                SR.RemoveFromContainerAction(name) :
                SR.AddToContainerAction(name);

            // Loaded is recomputed on every state change, so the action can appear or disappear as
            // the lock or parent changes without a full reload.
            Loaded = ShouldActivate(Model);
        }
        /// <summary>
        /// Determines if the action should be active based on the selected element and avaialable containers.
        /// </summary>
        /// <param name="viewElement"></param>
        /// <returns></returns>
        protected virtual bool ShouldActivate(Control viewElement)
        {
            // With one root container or none there is nowhere to move the element. While a group
            // is being edited, only the group variant can activate, since its check requires group
            // editing.
            if ((Services.ContainerEditServices.RootContainers.Count <= 1) || Services.GroupingServices.IsEditingGroup)
                return false;

            // Cannot show the action if the element cannot be added to / removed from the container
            if (InsideEditingContainer)
            {
                if (!Services.ContainerEditServices.CanRemoveFromContainer(viewElement))
                    return false;
            }
            else
            {
                if (!Services.ContainerEditServices.CanAddToContainer(viewElement))
                    return false;
            }

            // cannot move the item to different container
            if (viewElement is Model.Views.IItem)
                return false;

			Control currentContainer = Services.ContainerEditServices.CurrentContainer.Control;
			// Non-null when the element lives inside a shared-control instance. That case only
			// allows moves within the same instance.
			var scr = Services.TreeHelper.Ancestors<SharedControl>(viewElement).FirstOrDefault();
			if (scr != null)
			{
				// Don't allow to move a child control to a different instance
				if (Services.TreeHelper.FirstAncestor<SharedControl>(currentContainer) != scr)
					return false;

				// Source files can't be modified through the instance body content - they
				// are read-only
				var content = scr.Instance as Content;
				if (content != null)
				{
					// Only the first layer of the content is refused here.
					if (currentContainer == content.Layers[0])
						return false;
				}
			}
			else
			{
				// Don't allow moving a parent container into a descendant container
				if (Services.TreeHelper.IsAncestor(currentContainer, viewElement))
				{
					// A direct child of the current container is allowed, because it can still be
					// removed. An element nested deeper inside that container is refused.
					if (viewElement.ParentElement != currentContainer)
						return false;
				}

				// For a composite control every part is checked, because the current container may
				// sit inside one of the parts rather than inside the control itself.
				var composite = viewElement as ICompositeControlPart;
				if (composite == null)
				{
					// A plain control cannot be put into a container that is nested inside it.
					if (Services.TreeHelper.IsAncestor(viewElement, Services.ContainerEditServices.CurrentContainer.Control))
						return false;
				}
				else if (composite.CompositeParts.Any(part => Services.TreeHelper.IsAncestor(part, Services.ContainerEditServices.CurrentContainer.Control)))
				{
					return false;
				}
			}

            return true;
        }

        #endregion
    }

    /// <summary>
    /// Same add/remove flow as the base, but it targets the group being edited. It activates only
    /// during group editing, so it and the base action are never loaded together.
    /// </summary>
    public class AddToRemoveFromGroupEditorAction : AddToRemoveFromContainerAction
    {
        #region Constructors
        public AddToRemoveFromGroupEditorAction(ViewDesignerServices services)
            : base(services)
        {
        }
        #endregion

        #region Overriden methods

        /// <summary>
        /// Adds the view element to the container.
        /// </summary>
        public override void AddElement(bool insideTransaction)
        {
            Action transactionalWork = () =>
            {
                Services.GroupingServices.AddToCurrentGroup(Model);
            };

            if (!insideTransaction)
                Services.ExecuteInsideTransaction(SR.TransactionAddElementToGroup, transactionalWork);
            else
                transactionalWork();
        }
        /// <summary>
        /// Removes the view element from the container.
        /// </summary>
        public override void RemoveElement(bool insideTransaction)
        {
            Action transactionalWork = () =>
            {
                Services.GroupingServices.RemoveElementFromCurrentGroup(Model);
            };

            if (!insideTransaction)
                Services.ExecuteInsideTransaction(SR.TransactionRemoveElementFromGroup, transactionalWork);
            else
                transactionalWork();
        }
        /// <summary>
        /// Determines if the action should be active based on the selected element and avaialable containers.
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        protected override bool ShouldActivate(Control model)
        {
            // This is the opposite of the base check, which refuses during group editing.
            if (!Services.GroupingServices.IsEditingGroup)
                return false;

            // Hide group's parent from action panel if it is not Groupable
            if (!InsideEditingContainer && !Services.GroupingServices.CanBeAddedToGroup(Services.GroupingServices.CurrentEditingGroup, model))
                return false;

            // Hide group's parent from action panel if it is not in edit group scenario
            if (InsideEditingContainer && model.ParentElement != Services.GroupingServices.CurrentEditingGroup)
                return false;

            return true;
        }
        /// <summary>
        /// Updates the state of the editor action based on the selected element and container.
        /// </summary>
        protected override void UpdateState()
        {
            // Outside group editing the flag keeps its last value. ShouldActivate hides the action
            // in that case anyway.
            if (!Services.GroupingServices.IsEditingGroup)
                return;

            // Nothing to update
            if (Model == null)
                return;

            // Only the direct parent is compared, so an element nested deeper in the edited group
            // counts as outside.
            InsideEditingContainer = Services.GroupingServices.CurrentEditingGroup == Model.ParentControl;

            Description = (InsideEditingContainer) ?
                SR.RemoveFromGroupAction :
                SR.AddToGroupAction;
        }

        #endregion
    }

    /// <summary>
    /// Encapsulates an action for sizing an <see cref="Inspectors.Element"/> to its size.
    /// </summary>
    public class AutoSizeEditorAction : SelectableElementEditorActionBaseViewModel
	{
		#region Members

	    private DataObject _model;
	    /// <summary>
	    /// Kept until Unload. If it is null when bounds change, the handler detaches itself instead
	    /// of reloading.
	    /// </summary>
	    private Action<EditorAction> _reloadActionCallback;

	    #endregion
    
		#region Constructors

		/// <summary>
		/// Initializes a new <see cref="AutoSizeEditorAction"/>.
		/// </summary>
		public AutoSizeEditorAction(ViewDesignerServices services)
			: base(services)
		{
            
        }
		#endregion

		#region Properties
		/// <summary>
		/// Gets or model to auto-size.
		/// </summary>
		protected DataObject Model
		{
			get { return _model; }
		}

        /// <summary>
        /// Gets the callback used to reload the current action.
        /// </summary>
        protected Action<EditorAction> Reload
        {
            get { return _reloadActionCallback; }
        }

	    #endregion
    
		#region Overridden methods

		/// <summary>
		/// Detaches from the current model.
		/// </summary>
		public override void Unload()
		{
		    // Nothing is subscribed when there is no model, so there is nothing to detach.
		    if (_model == null)
		        return;

		    _model.PropertyChanged -= ModelOnPropertyChanged;

			_model = null;
		    _reloadActionCallback = null;
		}

		/// <summary>
		/// Sets the size of the current model.
		/// </summary>
		/// <param name="insideTransaction"></param>
		public override void Execute(bool insideTransaction)
		{
		    Action transactionalWork = delegate
		    {              
		        // Keeps the position and replaces only the size. For example, bounds at Left 40,
		        // Top 20 become auto-size bounds anchored at 40, 20.
		        var bounds = BoundsHelper.GetBounds(_model);
		        BoundsHelper.SetBounds(_model, Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
			};

			if (!insideTransaction)
                Services.ExecuteInsideTransaction(SR.AutoSize, transactionalWork);
            else
                transactionalWork();
			
		}

        /// <summary>
        /// Returns true if current model allows editing size, otherwise it returns false and the action will be hidden..
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns></returns>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            Unload();
        
            _reloadActionCallback = reloadActionCallback;
            
            _model = model;
            // Removing before adding keeps a single subscription, even if the same model is loaded
            // twice.
            _model.PropertyChanged -= ModelOnPropertyChanged;
            _model.PropertyChanged += ModelOnPropertyChanged;

            // The handler is attached before this check, so a fully auto-sized model is still
            // watched. If one dimension later becomes fixed, the reload shows the action.
            var bounds = BoundsHelper.GetBounds(_model);
            if (bounds.AutoWidth && bounds.AutoHeight)
                return false;
            

            Description = SR.SizeToText;
            Tooltip = SR.CtxPanelSizeToTextTooltip;

            return true;
        }

        /// <summary>
        /// The model's autosize was changed, reload the action.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="dataPropertyChangedEventArgs"></param>
        protected virtual void ModelOnPropertyChanged(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {

            if (dataPropertyChangedEventArgs.Property == Panel.BoundsExtensionProperty)
            {
                if (dataPropertyChangedEventArgs.Property == Panel.BoundsExtensionProperty) //is it renamed/moved etc.
                {
                    // Reloads only when visibility flips. Going from both dimensions auto to a
                    // fixed height reloads; moving the element with unchanged auto flags does not.
                    var newValueShouldShowAction = ShouldShowAction((Bounds) dataPropertyChangedEventArgs.NewValue);
                    var oldValueShouldShowAction = ShouldShowAction((Bounds) dataPropertyChangedEventArgs.OldValue);
                    if (newValueShouldShowAction == oldValueShouldShowAction)
                        return;
                }
               
                // Without a callback the action cannot be refreshed, so it stops listening to the
                // sender.
                if(_reloadActionCallback == null)
                {
                    ((DataObject)sender).PropertyChanged -= ModelOnPropertyChanged;
                    return;
                }
                _reloadActionCallback(this);
            }
        }

        private bool ShouldShowAction(Bounds bounds)
        {
            // The action is shown while at least one dimension is fixed, and hidden only when
            // width and height are both auto.
            return !bounds.AutoHeight || !bounds.AutoWidth;
        }

        #endregion
    }

    /// <summary>
    /// Provides an editor action for changing screen part states.
    /// </summary>
    public class ChangeScreenPartInstanceStateAction : SelectableElementEditorActionBaseViewModel
    {
        #region Private Members

        private readonly OnTemplateAppliedReloader _reloader;
        private ScreenPartInstance _screenPartInstance;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes new instance of <see cref="ChangeScreenPartInstanceStateAction"/>
        /// </summary>
        public ChangeScreenPartInstanceStateAction(ViewDesignerServices services)
            : base(services)
        {
            // Created once per action and reused across loads. Unload releases it.
            _reloader = new OnTemplateAppliedReloader(this, services);
            Description = SR.ActionChangeScreenpartState;
        }
        #endregion
        #region Overriden methods

	    /// <summary>
	    /// Unload the model
	    /// </summary>
	    public override void Unload()
	    {
            _reloader.Unload();
	        _screenPartInstance = null;
	    }

        /// <summary>
        /// Executes the action by creating the popup with the states and services.
        /// </summary>
        public override void Execute(bool insideTransaction)
        {
	      

            var vm = new ActionStatePickerViewModel(Services, _screenPartInstance);
            
            // If no notice is created, no handler is attached, and picking a state removes
            // nothing.
            var notice = Services.ViewDesignerShellServices.AddNotice(NotificationArea.Popup, vm);
            if (notice != null)
            {
                // Picking a state closes the popup that was opened for it.
                vm.StateSelected += (sender, e) => Services.ViewDesignerShellServices.RemoveNotice(notice);
            }
            

        }

        /// <summary>
        /// Returns true of the correct model has been passed and it contains the instance needed.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="reloadActionCallback"></param>
        /// <returns>Returns true if the control is loaded.</returns>
        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            _screenPartInstance = model as ScreenPartInstance;
            if (_screenPartInstance != null)
            {
                // The reloader is loaded before the Instance check, so it is attached even when
                // the action is hidden for now.
                _reloader.Load(_screenPartInstance, reloadActionCallback);
                // If we've loaded screen part that is already rendered (i.e. the template has succeeded) then we should show this command.
                if (_screenPartInstance.Instance != null)
                    return true;
            }

            // Non-instance models, and instances with no Instance yet, hide the action.
            return false;
        }

        class ActionStatePickerViewModel : StatePickerViewModel
        {
            private readonly ViewDesignerServices _services;
            private readonly ScreenPartInstance _instance;
            private ICalculatedProperty<string> _instanceNameProperty;

            public ActionStatePickerViewModel(ViewDesignerServices services, ScreenPartInstance instance)
            {
                _services = services;
                _instance = instance;
                
                ScreenPartName = ViewElementModel.ControlLabel.Get(instance);
                AddNewScreenPartState += new Action(OnAddNewScreenPartState);

                
                RefreshFlow();
            }

            protected override void OnBind()
            {
                base.OnBind();
                // base.OnBind binds the existing flow first. RefreshFlow then unbinds it and
                // replaces it with a fresh, bound flow.
                RefreshFlow();
                // Detached again in OnUnbind. Each bind adds exactly one subscription.
                _services.SceneEditorServices.ScreenPartInvalidated += OnScreenPartInvalidated;
                _instanceNameProperty = ViewElementModel.ControlLabel.Bind(_instance);
                _instanceNameProperty.PropertyValueChanged += OnInstaceNameChanged;
            }

            protected override void OnUnbind()
            {
                _services.SceneEditorServices.ScreenPartInvalidated -= OnScreenPartInvalidated;
                // The name property is created only in OnBind, so this assumes OnBind ran before.
                _instanceNameProperty.Dispose();
                base.OnUnbind();
            }

            private void OnInstaceNameChanged(object sender, CalculatedPropertyChangedEventArgs<string> e)
            {
                ScreenPartName = _instanceNameProperty.Get();
            }

            private void OnScreenPartInvalidated(object sender, ScreenPartInvalidatedEventArgs e)
            {
                RefreshFlow();
            }

            private void RefreshFlow()
            {
                // The old flow is unbound before it is replaced, so its bindings do not outlive
                // it.
                if (StateFlowViewModel != null)
                {
                    StateFlowViewModel.Unbind();
                    StateFlowViewModel = null;
                }
                

                var sceneGraphTask = _services.SceneEditorServices.SceneGraph.GetChildGraph(_instance);
                // Blocks the calling thread until the child graph is ready; the flow is built
                // synchronously.
                sceneGraphTask.Wait(); 
                var sceneGraph = sceneGraphTask.Result;
                
                var svm = new ToolBars.States.StatesFlowBoundViewModel(
                         _services.ViewDocumentServices,
                         _services.EnvironmentServices,
                         _services.ThumbnailServices,
                         _services.ContainerServices.GetExportedValue<TransitionTargetBuilder>(),
                         _instance.Template,
                         _services.EnvironmentServices.ActiveProject.GetFile(_instance.TemplateReference,
                                                                             false),
                         sceneGraph,
                         sceneGraph.View.DefaultScene,
                         sceneGraph.GetScene(_instance.State, false) ?? sceneGraph.View.DefaultScene)
                {
                    AreItemsRenamable = false,
                    ShowSingleStateInfoBox = false,
                    TargetStateAlertText = SR.StatesFlowCurrentState
                };

                // The flow is populated and bound before it is assigned, so the property-change
                // notification exposes a ready flow.
                svm.RefreshFlow();
                svm.Bind();
                svm.SelectState = new Infragistics.Prototypes.Extensions.Commands.DelegateCommand<Documents.Views.ToolBars.States.StateSelectedEventArgs>(OnSelectState);
                

                StateFlowViewModel = svm;

            }

            private void OnAddNewScreenPartState()
            {
                _services.ScreenPartServices.EditSourceScreenPart(_instance, string.Empty);
            }

            private void OnSelectState(Documents.Views.ToolBars.States.StateSelectedEventArgs obj)
            {
                // A selection that is not a StateViewModel leaves the state unchanged, but
                // StateSelected still fires.
                var stateVm = StateFlowViewModel.SelectedState as ToolBars.States.StateViewModel;
                if (stateVm != null)
                {
                    _services.SceneEditorServices.SetScreenPartState(_instance, stateVm.Scene);

                }

                if (StateSelected != null)
                {
                    StateSelected(this, EventArgs.Empty);
                }
            }

            public event EventHandler<EventArgs> StateSelected;
            }
    }

    #endregion
}

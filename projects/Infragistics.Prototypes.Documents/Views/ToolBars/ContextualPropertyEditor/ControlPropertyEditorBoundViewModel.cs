/*
 * Drives the contextual property editor shown for the design-surface elements under a click.
 * UpdateDisplayOnElements turns hit models into tree nodes and a breadcrumb of outer controls. The
 * DisplayOnElements setter then rebuilds the helper view models, highlighting and derived
 * properties. UpdateSelection sets SelectedElement when exactly one node is shown, and
 * UpdateInteractions rebuilds the interaction list from that element's active and disabled scene
 * transitions. Add and edit dialogs are opened one at a time through the Open/Close helpers, and
 * _editState carries an element and event across a scene switch so the next UpdateSelection can
 * resume editing.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;

	using Infragistics.Designers.Services;
	using Infragistics.Models.Data;
	using Infragistics.Models.Data.Transactions;
	using Infragistics.Prototypes.Controls.Design;
	using Infragistics.Prototypes.Documents.Services;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Extensions.Commands;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Interactions;
	using Infragistics.Prototypes.Services;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Documents.Views.ToolBars.ControlNames;
	using Infragistics.Prototypes.Documents.Views.ToolBars.States;

	public class ControlPropertyEditorBoundViewModel : ControlPropertyEditorViewModel
	{
		/// <summary>
		/// Taken from the container in the constructor and used only to fill each
		/// InteractionViewModel's TargetInfo through a callback.
		/// </summary>
		private readonly TargetInfoLoader _targetInfoLoader;

		private bool _showElementsBelow;
		private ICollection<DataObjectTreeNode> _otherElements;
		private ICollection<DataObjectTreeNode> _displayOnElements;
		private DataObjectTreeNode _elementSelected;
		private ControlNameViewModel _displayOnElementNameViewModel;
		/// <summary>
		/// Dirty flag set by operation and transition changes and consumed in OnTransactionEnded,
		/// so the interaction list is rebuilt once per finished transaction rather than once per
		/// change.
		/// </summary>
		private bool _updateInteractions;
		private bool _displayHiddenElementMessage;
		private DataObjectTreeNode _otherElementSelected;
		private ControlActionListViewModel _controlActionListViewModel;
		/// <summary>
		/// Mutable struct held in a non-readonly field, so Record and Clear change this field in
		/// place; a readonly field would make them act on copies.
		/// </summary>
		private EditState _editState;

		public ControlPropertyEditorBoundViewModel(ViewDesignerServices services)
		{
			Services = services;
			_targetInfoLoader = Services.ContainerServices.GetExportedValue<TargetInfoLoader>();

			OpenInteraction = new DelegateCommand<InteractionViewModel>(OnOpenInteraction);
			DeleteInteraction = new DelegateCommand<InteractionViewModel>(OnDeleteInteraction);
			EnableInteraction = new DelegateCommand<InteractionViewModel>(OnEnableInteraction);
			EditInteraction = new DelegateCommand<InteractionViewModel>(OnEditInteraction);
			AddInteraction = new DelegateCommand(OnAddInteraction);
			ExpandSelectedElements = new DelegateCommand(OnExpandSelectedElements);
			CollapseSelectedElements = new DelegateCommand(OnCollapseSelectedElements);
			Group = new DelegateCommand(OnGroup);
			ConvertToScreenPart = new DelegateCommand(OnConvertToScreenPart);
			Dismiss = new DelegateCommand(OnDismiss);
			Close = new DelegateCommand(OnClose);
			DeleteInteractionAtCurrentState = new DelegateCommand<InteractionViewModel>(OnDeleteInteractionAtCurrentState);
			DeleteInteractionEverywhere = new DelegateCommand<InteractionViewModel>(OnDeleteInteractionEverywhere);

			// At construction DisplayOnElements is still null, so this clears SelectedElement and
			// runs UpdateInteractions, which hides the interaction list and the add-interaction
			// action.
			UpdateSelection();
		}

		public bool AreInteractionsEnabled { get; set; }

		public bool DisplayHiddenElementMessage
		{
			get
			{
				return _displayHiddenElementMessage;
			}
			set
			{
				SetValue(ref _displayHiddenElementMessage, value, "DisplayHiddenElementMessage");
			}
		}

		public ControlActionListViewModel ControlActionListViewModel
		{
			get
			{
				return _controlActionListViewModel;
			}
			set
			{
				SetValue(ref _controlActionListViewModel, value, "ControlActionListViewModel");
			}
		}

		public DataObjectTreeNode ElementSelected
		{
			get
			{
				return _elementSelected;
			}
			set
			{
				SetValue(ref _elementSelected, value, "ElementSelected");
				// Mirrors the choice into the designer selection only for selectable models;
				// assigning null just clears the field.
				if (_elementSelected != null && Services.IsSelectable(_elementSelected.Model)) Services.SelectionServices.SelectOnly(_elementSelected.Model);
			}
		}

		public DataObjectTreeNode OtherElementSelected
		{
			get
			{
				return _otherElementSelected;
			}
			set
			{
				SetValue(ref _otherElementSelected, value, "OtherElementSelected");
				// Choosing an element from the list of elements under the mouse clears any
				// subselection and selects it alone. Focus then goes back to input and the editor
				// is dismissed without minimizing.
				if (_otherElementSelected != null && Services.IsSelectable(_otherElementSelected.Model, false, false, true, true))
				{
					Services.SelectionServices.ClearSubSelection();
					Services.SelectionServices.SelectOnly(_otherElementSelected.Model);
					Services.InputServices.SetFocus();
					OnDismiss();
				}
			}
		}

		public bool ShowElementsBelow
		{
			get
			{
				return _showElementsBelow;
			}
			set
			{
				SetValue(ref _showElementsBelow, value, "ShowElementsBelow");
			}
		}

		public string AddInteractionDisabledTooltip
		{
			get
			{
				// Only available when exactly one element is displayed; with zero or several
				// elements the tooltip is null.
				if (DisplayOnElement != null)
				{
					IDesignMetadata metadata = Services.ControlDesignServices.GetMetadata<IDesignMetadata>(DisplayOnElement.Model);
					return metadata.DisableAddInteractionsDescription;
				}
				return null;
			}
		}

		public ICollection<DataObjectTreeNode> DisplayOnElements
		{
			get
			{
				return _displayOnElements;
			}
			set
			{
				if (value != null)
				{
					// SequenceEqual is order-sensitive, so the same nodes in a new order also
					// recompute the hidden-element message.
					if (_displayOnElements == null || !value.SequenceEqual(_displayOnElements))
					{
						UpdateHiddenElementMessage(value);
					}

					foreach (var node in value)
					{
						// Each node's tree visibility follows the Control's IsVisible, and nodes
						// whose model is not a Control are marked not visible.
						var visible = node.Model is Control && ((Control)node.Model).IsVisible;
						TreeServices.SetVisible(node, visible);
					}
					// The field is reset to null before SetValue, so whenever value is non-null
					// SetValue compares it against null, even when the same instance is assigned
					// again.
					_displayOnElements = null;
				}
				SetValue(ref _displayOnElements, value, "DisplayOnElements");

				// The previous tooltip and action-list view models are unbound before being
				// replaced or cleared, so only the ones for the current element stay bound.
				if (ElementInfoTooltipViewModel != null)
					ElementInfoTooltipViewModel.Unbind();
				if (ControlActionListViewModel != null)
					ControlActionListViewModel.Unbind();

				var element = DisplayOnElement;
				if (element != null)
				{
					ElementInfoTooltipViewModel = new ElementInfoTooltipViewModel(Services, element.Model);
					ElementInfoTooltipViewModel.Bind();
					ControlActionListViewModel = new ControlActionListViewModel(Services, element);
					ControlActionListViewModel.Bind();
				}
				else
				{
					ElementInfoTooltipViewModel = null;
					ControlActionListViewModel = null;
				}

				// These properties have no setters and read _displayOnElements, so change
				// notifications are raised by hand here.
				RaisePropertyChanged("DisplayOnElement");
				RaisePropertyChanged("AmountElementsSelected");
				RaisePropertyChanged("SingleSelection");
				RaisePropertyChanged("SelectionName");
				RaisePropertyChanged("DisplayOnElementNameViewModel");
				RaisePropertyChanged("ElementInfoTooltipViewModel");
				RaisePropertyChanged("AddInteractionDisabledTooltip");
				RaisePropertyChanged("IsInteractionAddingEnabled");

				// highlight selected element
				if (_displayOnElements == null)
				{
					return;
				}

				// A single element that is not already selected or subselected is highlighted.
				// Otherwise, including for multiple or empty selections, any mouse-over highlight
				// is cleared.
				if (element != null && !Services.SelectionServices.IsSelectedOrSubselected(element.Model))
				{
					Services.HighlightServices.HighlightOnlyItem(element.Model);
				}
				else if (MouseOverItem != null)
				{
					MouseOverItem = null;
					Services.HighlightServices.StopHighlighting();
				}
			}
		}

		public DataObjectTreeNode DisplayOnElement
		{
			get
			{
				// Null unless exactly one node is displayed: with 0 or 3 nodes it returns null.
				return _displayOnElements == null || _displayOnElements.Count != 1 ? null : _displayOnElements.Single();
			}
		}

		public ControlNameViewModel DisplayOnElementNameViewModel
		{
			get
			{
				if (DisplayOnElement == null) return null;
				// Cached and rebuilt only when the displayed model changes. The old one is unbound
				// first so only one name view model stays bound.
				if (_displayOnElementNameViewModel == null ||
					_displayOnElementNameViewModel.Control != DisplayOnElement.Model)
				{
					if (_displayOnElementNameViewModel != null)
						_displayOnElementNameViewModel.Unbind();
					_displayOnElementNameViewModel = new ControlNameViewModel
					{
						Control = DisplayOnElement.Model as ViewElement,
						Services = Services
					};
					_displayOnElementNameViewModel.Bind();
				}

				return _displayOnElementNameViewModel;
			}
		}

		public int AmountElementsSelected
		{
			get
			{
				if (_displayOnElements == null) return 0;
				return _displayOnElements.Count;
			}
		}

		public bool SingleSelection
		{
			get
			{
				return _displayOnElements != null && _displayOnElements.Count == 1;
			}
		}

		public ICollection<DataObjectTreeNode> OtherElements
		{
			get
			{
				return _otherElements;
			}
			set
			{
				SetValue(ref _otherElements, value, "OtherElements");
			}
		}

		public string SelectionName
		{
			get
			{
				// With one ViewElement shown this is its control label; for several nodes, or a
				// non-ViewElement model, it falls back to the generic selection text.
				var control = _displayOnElements != null && _displayOnElements.Count == 1
					? _displayOnElements.Single().Model as ViewElement
					: null;
				return control != null ? ViewElementModel.ControlLabel.Get(control) : Views.SR.Selection;
			}
		}

		/// <summary>
		/// OnClose raises this with Minimized true and OnDismiss with Minimized false.
		/// </summary>
		public event EventHandler<PropertyEditorClosedEventArgs> Dismissed;

		/// <summary>
		/// Switches the user profile to showing the editor only on right-click and saves the
		/// profile before closing the dialogs and reporting a minimized close.
		/// </summary>
		public void OnClose()
		{
			Services.EnvironmentServices.UserRoot.Profile.DisplayPropertyEditorOnRightClickOnly = true;
			Services.EnvironmentServices.UpdateUserProfile(null, null, null, null);

			CloseEditDialogs();
			if (Dismissed != null)
			{
				Dismissed(this, new PropertyEditorClosedEventArgs { Minimized = true });
			}
		}

		/// <summary>
		/// Passes no models under the mouse, so OtherElements keeps its previous value.
		/// </summary>
		public void UpdateDisplayOnElements(
			ICollection<ViewElement> hitModels, ViewElement innerHitModel, bool forceReloadProperties = false)
		{
			UpdateDisplayOnElements(hitModels, innerHitModel, null, forceReloadProperties);
		}

		public void UpdateDisplayOnElements(ICollection<ViewElement> hitModels, ViewElement innerHitModel,
			ICollection<ViewElement> modelsUnderMouse, bool forceReloadProperties = false)
		{
			DataContract.NotNull(hitModels, "hitModels");

			// The breadcrumb is rebuilt from scratch on every update.
			OuterControls.Clear();
			if (forceReloadProperties)
			{
				// Reset this first to simulate a double-click to refresh the Control Name view
				DisplayOnElements = new List<DataObjectTreeNode>();
			}

			if (hitModels.Count > 0)
			{
				// A single outer hit with a known inner model produces a breadcrumb: the hit model
				// first, then the subselectable ancestors that are not hidden from the title path,
				// up to the hit model. If Ancestors yields A then B before reaching the hit model,
				// OuterControls ends as hitModel, B, A.
				if (innerHitModel != null && hitModels.Count == 1)
				{
					var hitModel = hitModels.Single();
					OuterControls.Add(new OuterControlViewModel(this, hitModel));
					var node = Services.Tree.Find(innerHitModel);
					if (node != null)
					{
						DisplayOnElements = new[] { node };
						foreach (var n in node.Ancestors.TakeWhile(ancestor => ancestor.Model != hitModel)
							.Where(ancestor => Services.IsSubSelectable(ancestor.Model) && !Services.ControlDesignServices.GetMetadata(ancestor.Model).HideInPropertyEditorTitlePath).Reverse())
						{
							OuterControls.Add(new OuterControlViewModel(this, (ViewElement)n.Model));
						}
					}
					else
					{
						// An inner model that is not in the tree is wrapped in a detached node so
						// the editor can still show it.
						DisplayOnElements = new[] { new DataObjectTreeNode(null, innerHitModel, null, null) };
					}

					// OuterControls always holds at least the hit model here, so the last index is
					// valid.
					OuterControls[OuterControls.Count - 1].IsLast = true;
				}
				else
				{
					// Hit models missing from the tree are dropped. Three hits with one not found
					// leave two nodes, so DisplayOnElement is null.
					DisplayOnElements = hitModels.Select(model => Services.Tree.Find(model)).Where(node => node != null).ToList();
				}
			}
			else
			{
				// When a reload is forced with no hits, the empty list assigned by the reset above
				// stays in place.
				if(!forceReloadProperties)
					DisplayOnElements = new List<DataObjectTreeNode>();
			}

			if (modelsUnderMouse != null)
			{
				UpdateElementsUnder(modelsUnderMouse);
			}

			// Grouping and screen-part conversion consider only the Control hits. Conversion also
			// requires screen-part support, a project, and a project that is not for loose files.
			List<Control> controls = hitModels.OfType<Control>().ToList();
			DisplayGroupAction = Services.GroupingServices.GroupEnabled(controls);
			DisplayConvertToScreenPartAction = Services.SupportsScreenParts() 
				&& Services.ScreenPartServices.CanCreateScreenPart(controls) 
				&& Services.Project != null
				&& !Services.Project.IsForLooseFiles;

			// UpdateSelection is hooked to UndoRedoServices.Ended through a subscribe/unsubscribe
			// pair, with the last flag set when no transaction is in progress, so
			// selection-derived state is refreshed once the current transaction settles.
			EventExtensions.OneShot<UndoableTransactionEndedEventArgs>(UpdateSelection, handler => Services.UndoRedoServices.Ended += handler,
				handler => Services.UndoRedoServices.Ended -= handler, !Services.UndoRedoServices.IsTransactionInProgress);
		}

		protected override void OnBind()
		{
			base.OnBind();

			// The action list was unbound in OnUnbind, so it is bound again here; stale dialogs
			// are closed before the handlers are attached.
			if(ControlActionListViewModel != null)
				ControlActionListViewModel.Bind();

			CloseEditDialogs();

			Services.SceneEditorServices.OperationAdded += OnOperationChanged;
			Services.SceneEditorServices.OperationRemoved += OnOperationChanged;
			Services.SceneEditorServices.TransitionAdded += OnTransitionChanged;
			Services.SceneEditorServices.TransitionRemoved += OnTransitionChanged;
			Services.SceneEditorServices.EditedStateChanged += OnEditedStateChanged;
			Services.UndoRedoServices.Ended += OnTransactionEnded;
			Services.ModelServices.ModelPropertyChanged += ModelPropertyChanged;
		}

		protected override void OnUnbind()
		{
			if (ControlActionListViewModel != null)
				ControlActionListViewModel.Unbind();

			// These removals must match the subscriptions in OnBind one for one, or handlers would
			// keep firing after unbind.
			Services.SceneEditorServices.OperationAdded -= OnOperationChanged;
			Services.SceneEditorServices.OperationRemoved -= OnOperationChanged;
			Services.SceneEditorServices.TransitionAdded -= OnTransitionChanged;
			Services.SceneEditorServices.TransitionRemoved -= OnTransitionChanged;
			Services.SceneEditorServices.EditedStateChanged -= OnEditedStateChanged;
			Services.UndoRedoServices.Ended -= OnTransactionEnded;
			Services.ModelServices.ModelPropertyChanged -= ModelPropertyChanged;

			CloseEditDialogs();
			
			base.OnUnbind();
		}

		/// <summary>
		/// Only a single node with a Visual changes the flag, which becomes true when that visual
		/// is collapsed. With several nodes or no visual the previous value is kept.
		/// </summary>
		private void UpdateHiddenElementMessage(ICollection<DataObjectTreeNode> value)
		{
			if (value != null && value.Count == 1)
			{
				var element = value.Single().Visual;
				if (element != null)
					DisplayHiddenElementMessage  = element.Visibility == Visibility.Collapsed;
			}
		}

		private void UpdateElementsUnder(IEnumerable<DataObject> modelsUnderMouse)
		{
			if (modelsUnderMouse == null)
			{
				return;
			}

			// While a group is being edited, the group itself is left out of the elements offered
			// under the mouse.
			OtherElements =
				Services.GroupingServices.IsEditingGroup
					? modelsUnderMouse.Where(model => model != Services.GroupingServices.CurrentEditingGroup).Select(model => Services.Tree.Find(model)).ToList()
					: modelsUnderMouse.Select(model => Services.Tree.Find(model)).ToList();
		}

		private void OnTransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
		{
			if (_updateInteractions)
			{
				_updateInteractions = false;
				UpdateInteractions();
			}

			// The hidden-element message is recomputed after every transaction, because a
			// transaction may have collapsed or shown the displayed element.
			UIElementExtensions.RunOnUi(() => UpdateHiddenElementMessage(this.DisplayOnElements), true);
		}

		private void OnOperationChanged(object sender, KeyFrameChangedEventArgs e)
		{
			// Only operations that sit over an event can change the interaction list, so other
			// operations are ignored.
			if (Services.SceneEditorServices.IsOperationOverEvent(e.Operation))
			{
				_updateInteractions = true;
			}
		}

		private void OnTransitionChanged(object sender, SceneTransitionEventArgs e)
		{
			_updateInteractions = true;
		}

		private void UpdateSelection()
		{
			// SelectedElement is set only for a single displayed node; empty or multiple
			// selections clear it.
			if (DisplayOnElements != null && DisplayOnElements.Count == 1)
			{
				SelectedElement = (ViewElement)DisplayOnElements.Single().Model;
			}
			else
			{
				SelectedElement = null;
			}

			UpdateInteractions();

			// editing may continue if a suitable element has been selected
			if (SelectedElement != null)
			{
				try
				{
					// Resumes an edit recorded before a scene switch when the newly selected
					// element has the same object reference. The existing interaction for the
					// recorded event is reopened if one exists; otherwise the add dialog opens
					// with the current-state confirmation already given.
					if (!_editState.IsEmpty && ObjectReference.Build(SelectedElement) == _editState.EditingElement)
					{
						var interaction = Interactions.FirstOrDefault(ix => ix.Transition.DataEvent == _editState.EditingEvent);

						if (interaction != null)
						{
							// open the existing transition
							OnEditInteraction(interaction);
						}
						else
						{
							// show the available transitions
							OpenAddInteraction(null, true);
						}
					}
				}
				finally
				{
					// Cleared whenever an element is selected, match or not, so a recorded edit is
					// resumed at most once. With no selection the record is kept.
					_editState.Clear();
				}
			}
		}

		private void OnEditedStateChanged(object sender, SceneEditorEventArgs e)
		{
			UpdateInteractions();
		}

		/// <summary>
		/// Reacts to property changes on any Control, not only the selected one. The list is
		/// rebuilt when the Control's CanAddInteractions differs from the current
		/// IsInteractionAddingEnabled, or when IsEnabled changes, so one change can trigger two
		/// rebuilds.
		/// </summary>
		private void ModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			var viewModel = sender as Control;
			if (viewModel == null)
			{
				return;
			}

			IDesignMetadata controlProperties = Services.ControlDesignServices.GetMetadata<IDesignMetadata>((DataObject) viewModel);
			if (controlProperties.CanAddInteractions != IsInteractionAddingEnabled)
			{
				UpdateInteractions();
			}

			if (e.Property.Name == Control.IsEnabledProperty.Name)
			{
				UpdateInteractions();
			}
		}

		private void UpdateInteractions()
		{
			this.CurrentScene = Services.SceneEditorServices.CurrentScene;
			// The list is rebuilt from scratch each time; interaction editing is turned off while
			// a template is being edited.
			this.Interactions.Clear();
			IsInteractionEditingEnabled = !Services.TemplateEditorServices.IsEditingTemplate;

			if (SelectedElement != null && SelectedElement.OwnerView != null)
			{
				IDesignMetadata properties = Services.ControlDesignServices.GetMetadata<IDesignMetadata>((DataObject) SelectedElement);
				Control control = SelectedElement as Control;

				// AreInteractionsEnabled and IsInteractionAddingEnabled follow only Control
				// elements. For other ViewElements the adding flag keeps its previous value.
				AreInteractionsEnabled = control != null && control.IsEnabled;
				if (control != null)
				{
					IsInteractionAddingEnabled = properties.CanAddInteractions;
				}

				// Active transitions are listed first, and each counts as defined at the current
				// state when its source scene is the current scene.
				foreach (var transition in Services.SceneEditorServices.GetActiveTransitions(SelectedElement, includeDerivedTransitions: true))
				{
					InteractionViewModel interaction = new InteractionViewModel
														{
														    Label = transition.InteractionPresentForm,
														    Parent = this,
														    Transition = transition,
														    IsDefinedAtCurrentState = transition.SourceScene == Services.SceneEditorServices.CurrentScene,
														    IsDisabled = false
														};
					// TargetInfo is filled through the callback, possibly after the interaction
					// has been added to the list.
					_targetInfoLoader.GetTargetInfo(transition.Target, info => interaction.TargetInfo = info.Data);
					Interactions.Add(interaction);
				}

				// Disabled transitions follow, always marked as disabled and not defined at the
				// current state.
				foreach (var transition in Services.SceneEditorServices.GetDisabledTransitions(SelectedElement, includeDerivedTransitions: true))
				{
					InteractionViewModel interaction = new InteractionViewModel
					{
						Label = transition.InteractionPresentForm,
						Parent = this,
						Transition = transition,
						IsDefinedAtCurrentState = false,
						IsDisabled = true
					};
					_targetInfoLoader.GetTargetInfo(transition.Target, info => interaction.TargetInfo = info.Data);
					Interactions.Add(interaction);
				}

				ShowInteractions = Interactions.Count > 0;
				// Adding requires an element other than the active content, at least one unhandled
				// event, metadata that allows interactions, and no template editing.
				ShowAddInteraction = SelectedElement != Services.LayerManager.ActiveContent &&
				                     Services.SceneEditorServices.GetUnhandledEvents(SelectedElement).Any() &&
									 properties.CanDefineInteractions &&
				                     !Services.TemplateEditorServices.IsEditingTemplate;
				// Every rebuild closes open add and edit dialogs, because they may refer to
				// transitions that no longer exist.
				CloseEditDialogs();
			}
			else
			{
				ShowInteractions = false;
				ShowAddInteraction = false;
				CloseEditDialogs();
			}
		}

		private void OnExpandSelectedElements()
		{
			SelectedElementsExpanded = true;
		}

		private void OnCollapseSelectedElements()
		{
			SelectedElementsExpanded = false;
		}

		private void OnGroup()
		{
			// Only Control models are grouped; the query is evaluated inside the transaction when
			// Group enumerates it.
			IEnumerable<Control> models = DisplayOnElements
				.Select(n => n.Model)
				.OfType<Control>();

			Services.ExecuteInsideTransaction<Group>(Views.SR.TransactionGroup, () => Services.Group(models));

			Services.FocusDesignSurface();
		}

		private void OnConvertToScreenPart()
		{
			Services.ScreenPartServices.CreateScreenPart();
		}

		private void OnDismiss()
		{
			this.CloseEditDialogs();
			if (Dismissed != null)
			{
				Dismissed(this, new PropertyEditorClosedEventArgs { Minimized = false });
			}
		}

		private void OnEditInteraction(InteractionViewModel viewModel)
		{
			OpenEditInteraction(viewModel.Transition, false, false, false);
		}

		private void OnAddInteraction()
		{
			AddNewInteraction();
		}

		/// <summary>
		/// Turns the dialog for an inherited interaction into an add dialog that overrides it, then
		/// closes the edit dialog.
		/// </summary>
		private void OnOverrideInteractionTarget()
		{
			OpenAddInteraction(EditInteractionViewModel.EditedTransition, true);
			CloseEditInteraction();
		}

		/// <summary>
		/// Records the element and the chosen event, then switches to the scene that owns the
		/// element. When the selection is refreshed afterwards, UpdateSelection uses the record to
		/// reopen editing.
		/// </summary>
		private void OnEditAtSource()
		{
			if (EditInteractionViewModel != null && SelectedElement != null)
			{
				var owner = SelectedElement;
				var sceneKeyFrame = Services.SceneEditorServices.GetOwnerKeyFrame(owner, false);
				var eventViewModel = EditInteractionViewModel.SelectedEvent;
				if (sceneKeyFrame != null && eventViewModel != null)
				{
					_editState.Record(ObjectReference.Build(owner), eventViewModel.DataEvent);
					Services.SceneEditorServices.EditScene(sceneKeyFrame.Scene, sceneKeyFrame);
				}
			}
		}

		private void OnEnableInteraction(InteractionViewModel viewModel)
		{
			// Only disabled interactions are affected, and the view model is marked enabled only
			// when the scene editor reports that re-enabling succeeded.
			if (viewModel.IsDisabled &&
			    Services.SceneEditorServices.ReenableInteraction(SelectedElement, viewModel.Transition.DataEvent, viewModel.Transition.Command, viewModel.Transition.Condition))
			{
				viewModel.IsDisabled = false;
			}
		}

		private void OnDeleteInteraction(InteractionViewModel viewModel)
		{
			// An interaction that belongs only to this state is deleted at once. Otherwise a
			// confirmation is shown, and its choice arrives through
			// DeleteInteractionAtCurrentState or DeleteInteractionEverywhere.
			if (IsTransitionDefinedOnCurrentScene(viewModel))
			{
				OnDeleteInteractionAtCurrentState(viewModel);
			}
			else
			{
				SelectedInteraction = viewModel;
				IsShowingRemoveConfirmation = true;
			}
		}

		private bool IsTransitionDefinedOnScreenPartSource(InteractionViewModel viewModel)
		{
			// True when the transition's source scene belongs to another view than the one being
			// edited.
			return ((ViewElement)viewModel.Transition.SourceScene).OwnerView != Services.SceneEditorServices.View;
		}

		private bool IsTransitionDefinedOnCurrentScene(InteractionViewModel viewModel)
		{
			// A transition from the current scene with one matching transition for the same event
			// and condition counts as local. With two matching transitions the screen-part check
			// below decides.
			if (viewModel.Transition.SourceScene == Services.SceneEditorServices.CurrentScene &&
				Services.SceneEditorServices.GetTransitions(SelectedElement, viewModel.Transition.DataEvent,
															viewModel.Transition.Condition).Count() < 2)
			{
				return true;
			}

			if (IsTransitionDefinedOnScreenPartSource(viewModel) &&
				Services.SceneEditorServices.WasAddedInCurrentKeyFrame(SelectedElement))
			{
				return true;
			}

			return false;
		}

		private void OnDeleteInteractionEverywhere(InteractionViewModel viewModel)
		{
			Services.SceneEditorServices.RemoveInteractionsEverywhere(
				SelectedElement, viewModel.Transition.DataEvent, viewModel.Transition.Condition);
			// The view model is dropped directly instead of rebuilding the whole list.
			Interactions.Remove(viewModel);

			ShowInteractions = Interactions.Count > 0;

			IsShowingRemoveConfirmation = false;
		}

		private void OnDeleteInteractionAtCurrentState(InteractionViewModel viewModel)
		{
			Services.SceneEditorServices.RemoveInteraction(
				SelectedElement, viewModel.Transition.DataEvent, viewModel.Transition.Condition);

			// An inherited interaction stays listed as disabled at this state rather than
			// disappearing.
			if (viewModel.IsDefinedAtCurrentState)
			{
				Interactions.Remove(viewModel);

				ShowInteractions = Interactions.Count > 0;
			}
			else
			{
				viewModel.IsDisabled = true;
			}

			IsShowingRemoveConfirmation = false;
		}

		private void OnOpenInteraction(InteractionViewModel viewModel)
		{
			Services.SceneEditorServices.EditTransition(viewModel.Transition, null);
		}

		private void AddNewInteraction()
		{
			OpenAddInteraction(null, false);
		}

		private void OpenAddInteraction(SceneTransition editedInteraction, bool isAddAtCurrentStateConfirmed)
		{
			// Only one add dialog exists at a time; the previous one is unbound before the new one
			// is created.
			this.CloseAddInteraction();
			AddInteractionBoundViewModel viewModel = new AddInteractionBoundViewModel(
				Services, SelectedElement, editedInteraction, isAddAtCurrentStateConfirmed);
			viewModel.Closed += OnAddInteractionClosed;
			viewModel.AddAtSource += OnAddAtSource;
			viewModel.IsMovable = CanBeMoved;
			viewModel.Bind();

			AddInteractionViewModel = viewModel;
		}

		private void CloseAddInteraction()
		{
			if (AddInteractionViewModel != null)
			{
				AddInteractionViewModel.Unbind();
				AddInteractionViewModel = null;
			}
		}

		private void OnAddAtSource()
		{
			if (AddInteractionViewModel != null && SelectedElement != null)
			{
				var owner = SelectedElement;
				var sceneKeyFrame = Services.SceneEditorServices.GetOwnerKeyFrame(owner, false);
				var eventName = AddInteractionViewModel.SelectedEvent;
				if (sceneKeyFrame != null && eventName != null)
				{
					_editState.Record(ObjectReference.Build(owner), eventName.DataEvent);
					Services.SceneEditorServices.EditScene(sceneKeyFrame.Scene, sceneKeyFrame);
				}
			}
		}

		private void OnAddInteractionClosed(object sender, InteractionAddedEventArgs e)
		{
			// A non-null overridden transition means the dialog was overriding an existing
			// interaction.
			bool overrideMode = e.OverridenTransition != null;

			this.CloseAddInteraction();

			// Cancelling an override reopens the edit dialog for the original transition. A newly
			// added transition that was not already opened gets an edit dialog: as new for a plain
			// add, or as overridden and confirmed when overriding. Any other outcome just
			// refreshes the selection.
			if (SelectedElement != null && e.IsCanceled && e.OverridenTransition != null)
			{
				OpenEditInteraction(e.OverridenTransition, false, false, false);
			}
			else if (SelectedElement != null && !e.TransitionOpened && e.AddedTransition != null)
			{
				OpenEditInteraction(e.AddedTransition, !overrideMode, overrideMode, overrideMode);
			}
			else
			{
				UpdateSelection();
			}
		}

		private void OpenEditInteraction(SceneTransition editedTransition, bool isNew, bool isOverriden, bool isEditAtCurrentStateConfirmed)
		{
			// Requires a selected element, because the edit dialog is built for it.
			DataContract.Requires(SelectedElement != null, "SelectedElement != null");

			this.CloseEditInteraction();
			EditInteractionBoundViewModel viewModel = new EditInteractionBoundViewModel(Services, SelectedElement, editedTransition, isNew, isOverriden, isEditAtCurrentStateConfirmed);
			viewModel.RedefineInteraction += OnOverrideInteractionTarget;
			viewModel.EditAtSource += OnEditAtSource;
			viewModel.Closed += OnEditInteractionClosed;
			viewModel.Updated += OnEditInteractionUpdated;
			viewModel.IsMovable = CanBeMoved;
			viewModel.Bind();

			EditInteractionViewModel = viewModel;
		}

		private void OnEditInteractionUpdated(object sender, TransitionUpdatedEventArgs e)
		{
			// After an update the dialog is rebuilt for the new transition with current-state
			// editing already confirmed.
			OpenEditInteraction(e.UpdatedTransition, false, false, true);
		}

		private void OnEditInteractionClosed(object sender, EventArgs e)
		{
			CloseEditInteraction();
			// Refreshing the selection rebuilds the interaction list and may resume an edit
			// recorded by OnEditAtSource or OnAddAtSource.
			UpdateSelection();
		}

		private void CloseEditInteraction()
		{
			if (EditInteractionViewModel != null)
			{
				EditInteractionViewModel.Unbind();
				EditInteractionViewModel = null;
			}
		}

		private void CloseEditDialogs()
		{
			CloseAddInteraction();
			CloseEditInteraction();
		}

		/// <summary>
		/// Emptiness depends only on EditingElement, so Clear leaves EditingEvent as it was; the
		/// event is read only while an element is recorded.
		/// </summary>
		struct EditState
		{
			private string _editingElement;
			private DataEvent _editingEvent;

			public bool IsEmpty { get { return EditingElement == null; } }

			public string EditingElement { get { return _editingElement; } private set { _editingElement = value; } }

			public DataEvent EditingEvent { get { return _editingEvent; } private set { _editingEvent = value; } }

			public void Clear()
			{
				EditingElement = null;
			}

			public void Record(string editingElement, DataEvent editingEvent)
			{
				EditingElement = editingElement;
				EditingEvent = editingEvent;
			}
		}
	}
}

/*
 * A panel over a list of states (the Flow control) that lets the user delete them, undo and redo
 * from the keyboard, open one by double-click, and export the selection into a new flow document
 * as connected steps. Results leave the panel only through its events (StateDeleted,
 * StateSelected, StatesToExport, Minimized, Closed); it never deletes or selects anything itself.
 * Setting DesignerServices must come before export or undo, since both read it. Bind hooks
 * keyboard handling and Unbind removes it. Export walks the scene tree from the root scene, adding
 * one step per selected state and laying them out in rows.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Model.Files;
using File = Infragistics.Prototypes.Model.Files.File;
using Key = System.Windows.Input.Key;
#pragma warning disable 1591, 618 // warning CS1591: Missing XML comment for publicly visible type or member - warning CS0618: Member is obsolete

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
	#region code
	public partial class StatesExplorer
	{
		/// <summary>
		/// Each change copies the services to the Flow list and recomputes whether export is
		/// allowed.
		/// </summary>
		public static readonly DependencyProperty DesignerServicesProperty = DependencyProperty.Register("DesignerServices", typeof(Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices), typeof(StatesExplorer), new PropertyMetadata(
			null,

			OnDesignerServicesChanged

		));
		/// <summary>
		/// Horizontal gap in pixels between a parent step's right edge and its child in the
		/// exported flow.
		/// </summary>
		const int StateHorizontalSpacing = 50;
		/// <summary>
		/// Vertical gap added to the step height for each row of the exported flow.
		/// </summary>
		const int StateVerticalSpacing = 100;
		/// <summary>
		/// Holds the key-down subscription made by Bind so Unbind can remove it.
		/// </summary>
		Infragistics.Prototypes.EventSubscription _keyDown;
		
		public event System.EventHandler<System.EventArgs> Minimized;
		public event System.EventHandler<System.EventArgs> Closed;

		public event System.EventHandler<StatesDeletedEventArgs> StateDeleted;
		public event System.EventHandler<StateSelectedEventArgs> StateSelected;
		public event System.EventHandler<StatesToExportEventArgs> StatesToExport;
		/// <summary>
		/// Wires the buttons and the list's events, then sets the tooltip and Delete state for the
		/// empty starting selection.
		/// </summary>
		public StatesExplorer()
		{
			InitializeComponent();
			this.ExportButton.Click += new System.Windows.RoutedEventHandler(OnExportClicked);
			this.DeleteButton.Click += new System.Windows.RoutedEventHandler(OnDeleteClicked);
			this.Flow.SelectionChanged += new System.EventHandler<System.Windows.Controls.SelectionChangedEventArgs>(OnSelectionChanged);
			this.Flow.MouseLeftButtonDown += new System.Windows.Input.MouseButtonEventHandler(this.OnMouseLeftButtonDown);
			this.Flow.StatesToExport += new System.EventHandler<EventArgs>(OnStatesToExport);
			this.Flow.StatesToNewStoryboard += new System.EventHandler<EventArgs>(OnStatesToNewStoryboard);
			this.UpdateToolboxButtons();
		}
		public Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices DesignerServices
		{
			get
			{
				return (Infragistics.Prototypes.Documents.Views.Services.ViewDesignerServices)GetValue(DesignerServicesProperty);
			}
			set
			{
				this.SetValue(DesignerServicesProperty, value);
			}
		}

		/// <summary>
		/// Returns the scene id only when exactly one item is selected and it is a state; a single
		/// non-state target also yields null.
		/// </summary>
		public string GetSelectedStateWhenSingle()
		{
			if (this.Flow.SelectedItems.Count != 1)
			{
				return null;
			}
			var state = this.Flow.SelectedItems.OfType<StateViewModel>().FirstOrDefault();
			return state != null ? state.Scene.Id : null;
		}

		/// <summary>
		/// Key handling is attached through OnRootEvent rather than to this control, and the
		/// returned subscription is kept for Unbind.
		/// </summary>
		public void Bind()
		{
			_keyDown = this.OnRootEvent<System.Windows.Input.KeyEventArgs>(this.OnKeyDown,
				(element, handler) => element.KeyDown += new KeyEventHandler(handler.Invoke),
				 (element, handler) => element.KeyDown -= new KeyEventHandler(handler.Invoke)
			);
		}

		public void Unbind()
		{
			if (_keyDown != null)
				_keyDown.Unsubscribe();
		}

		static void OnDesignerServicesChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			var self = (StatesExplorer)sender;
			self.UpdateDesignerServices();
			self.UpdateExportEnabled();
		}

		void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.UpdateToolboxButtons();
		}

		/// <summary>
		/// Export covers everything when nothing is selected or every target is selected. For
		/// example, with three targets and all three selected, the tooltip offers export of all
		/// states rather than of the selection.
		/// </summary>
		void UpdateToolboxButtons()
		{
			if (this.Flow.SelectedItems.Count == 0 ||
				this.Flow.SelectedItems.OfType<TargetViewModel>().Count() == this.Flow.Items.OfType<TargetViewModel>().Count())
			{
				ExportButtonTooltip.Content = SR.StatesExplorerExportToStoryboard;
			}
			else
			{
				ExportButtonTooltip.Content = SR.StatesExporerExportSelectedToStoryboard;
			}

			this.UpdateDeleteEnabled();
		}

		/// <summary>
		/// Passes the live selection collection to listeners; nothing is raised when the selection
		/// is empty or no one listens.
		/// </summary>
		void OnDeleteClicked(object sender, RoutedEventArgs e)
		{
			if (this.Flow.SelectedItems != null && this.Flow.SelectedItems.Count > 0 &&
				this.StateDeleted != null)
			{
				this.StateDeleted(this, new StatesDeletedEventArgs(this.Flow.SelectedItems));
			}
		}

		/// <summary>
		/// An even click count catches double clicks. The clicked element's DataContext identifies
		/// the target, and the event is marked handled only when one is found.
		/// </summary>
		void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (e.ClickCount % 2 == 0)
			{
				var element = e.OriginalSource as FrameworkElement;
				if (element != null)
				{
					var target = element.DataContext as TargetViewModel;

					if (target != null)
					{
						this.StateSelected(this, new StateSelectedEventArgs(target));

						e.Handled = true;
					}
				}
			}
		}

		/// <summary>
		/// The sender is expected to be an array of targets; only the state-bound ones are passed
		/// on.
		/// </summary>
		void OnStatesToExport(object sender, EventArgs e)
		{
			var selectedStates = sender as TargetViewModel[];
			if (this.StatesToExport != null)
			{
				this.StatesToExport(sender, new StatesToExportEventArgs(selectedStates.OfType<StateBoundViewModel>().ToArray()));
			}
		}

		/// <summary>
		/// Reuses the export-button path, so a new storyboard is built from the current selection.
		/// </summary>
		void OnStatesToNewStoryboard(object sender, EventArgs e)
		{
			//Raise what SL do when clickend
			this.OnExportClicked(sender, null);
		}

		/// <summary>
		/// Delete and Backspace delete the selection. Z and Y undo or redo one step only when the
		/// modifier is exactly Control on Windows or Apple on Mac, so Ctrl+Shift+Z does nothing
		/// here.
		/// </summary>
		void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			if (e.Key == Key.Delete || e.Key == Key.Back)
			{
				if (this.Flow.SelectedItems != null && this.Flow.SelectedItems.Count > 0 && 
					this.StateDeleted != null)
				{
					this.StateDeleted(this, new StatesDeletedEventArgs(this.Flow.SelectedItems));
					e.Handled = true;
				}
			}
			else if (e.Key == Key.Z)
			{
				if (EnvironmentHelper.IsWin && Keyboard.Modifiers == ModifierKeys.Control ||
					EnvironmentHelper.IsMac && Keyboard.Modifiers == ModifierKeys.Apple)
				{
					this.DesignerServices.UndoRedoServices.TryUndo(1);
				}
			}
			else if (e.Key == Key.Y)
			{
				if (EnvironmentHelper.IsWin && Keyboard.Modifiers == ModifierKeys.Control ||
					EnvironmentHelper.IsMac && Keyboard.Modifiers == ModifierKeys.Apple)
				{
					this.DesignerServices.UndoRedoServices.TryRedo(1);
				}
			}
		}

		void OnMinimizeClicked(object sender, RoutedEventArgs e)
		{
			Minimize();
		}

		/// <summary>
		/// The new flow document is created before the check for a back-transition-only selection.
		/// Close is raised without waiting on the open callback's result.
		/// </summary>
		void OnExportClicked(object sender, RoutedEventArgs e)
		{
			#region CreateNewFlow

			var targetProject = this.DesignerServices.EnvironmentServices.ActiveDocument.Project;
			var flowFile = this.DesignerServices.EnvironmentServices.CreateNewDocument( targetProject, DocumentType.Flow, RepositoryOptions.Tracked);

			#endregion

			if (Flow.SelectedItems.OfType<BackTargetViewModel>().Count() == Flow.SelectedItems.Count && Flow.SelectedItems.Count > 0)
			{
				this.DesignerServices.NotificationServices.InformPopup(SR.BackTransitionsNotExported);
				return;
			}

			this.DesignerServices.EnvironmentServices.OpenAndActivate(flowFile, (result) =>
			{
				if (result.Succeeded)
				{
					var flow = (Flow)result.Data;


					#region AddObjects

					// The selection is read inside the callback, when the new flow has opened.
					this.ExportStatesToStoryboard(flow, Flow.SelectedItems.OfType<TargetViewModel>().ToList());

					#endregion

					var activeDocument = this.DesignerServices.EnvironmentServices.ActiveDocument;
					// Step creation is not recorded for undo, so the document is flagged modified
					// directly.
					activeDocument.IsModifiedWithNonUndoableOperation = true;
				}
			});

			Close();
		}

		void UpdateDesignerServices()
		{
			this.Flow.DesignerServices = this.DesignerServices;
		}

		void UpdateDeleteEnabled()
		{
			// Delete is disabled if the selection contains the root scene's own state (a state
			// with no transition), so the start state cannot be deleted.
			this.DeleteButton.IsEnabled = this.Flow.SelectedItems.Count > 0 && !this.Flow.SelectedItems.OfType<StateViewModel>().Any(state => state.Transition == null && state.Scene.IsRootScene);
		}

		void UpdateExportEnabled()
		{
			// Export needs services and an active project that is not for loose files.
			this.ExportButton.IsEnabled = this.DesignerServices != null && !this.DesignerServices.EnvironmentServices.ActiveProject.IsForLooseFiles;
		}

		void Minimize()
		{
			if (this.Minimized != null)
				this.Minimized(this, System.EventArgs.Empty);
		}

		void Close()
		{
			if (this.Closed != null)
				this.Closed(this, System.EventArgs.Empty);
		}

		/// <summary>
		/// The new flow's first item, its start node, is removed before steps are added. An empty
		/// selection exports every target. The row counter starts at 0, so the first root step
		/// lands on row 1.
		/// </summary>
		void ExportStatesToStoryboard(Flow flow, List<TargetViewModel> selectedStates)
		{
			// remove start node
			flow.Items.RemoveAt(0);

			var targets = selectedStates.Count == 0 ? Flow.Items.OfType<TargetViewModel>().ToList() : selectedStates;
			int leafs = 0;
			AddState(flow, DesignerServices.SceneEditorServices.RootScene, null, ref leafs, targets);
		}

		/// <summary>
		/// Recurses through scene transitions. A selected scene gets a step, forward or
		/// disconnected transitions recurse into the target scene, and other transitions add a leaf
		/// step only when their own target is selected. Each consumed entry is removed from
		/// selectedStates, so the list shrinks as the walk goes.
		/// </summary>
		Step AddState(Flow flow, SceneInstance sceneInstance, Step parent, ref int leafs, List<TargetViewModel> selectedStates)
		{
			bool shouldCreateStep = selectedStates.OfType<StateViewModel>().Any(s => s.Scene.Id == sceneInstance.Scene.Id);
			var viewDocRef = Infragistics.Prototypes.Model.DocRef.GetDocumentId(this.DesignerServices.View);
			var metadata = MetadataReader.GetDesignMetadata(Infragistics.Prototypes.Model.Flows.Step.DataTypeInstance);

			Step sceneStep = null;
			bool hasChildren = false;
			if (shouldCreateStep)
			{
				sceneStep = AddSingleStep(flow, ref leafs, metadata, parent, ref hasChildren, viewDocRef, sceneInstance.Scene.Id);
			}

			// Reset so that only children connected in this loop push later children onto new
			// rows.
			hasChildren = false;
			foreach (var transition in sceneInstance.GetTransitions())
			{
				Step child = null;
				// Switch-to transitions are followed as scenes only when this scene owns them;
				// otherwise they are handled as leaf targets below.
				if ((transition.IsForward || transition.IsDisconnected) &&
					(!transition.IsSwitchTo || transition.IsOwnerTransition))
				{
					// Go deep
					if (selectedStates.OfType<StateViewModel>().Any(s => s.Scene.Id == transition.Target.Scene.Id)) 
					{
						// It was selected
						if (hasChildren)
							leafs = leafs + 1;
					}

					// When this scene got no step, sceneStep is null and the child's step starts a
					// fresh row at X 0.
					child = AddState(flow, transition.Target, sceneStep, ref leafs, selectedStates);
				}
				else
				{
					// Matches the selected target by transition reference, not by scene.
					var target = selectedStates.FirstOrDefault(t => t.Transition == transition);
					if (target != null)
					{
						// Add new node linked this
						var TargetViewModelViewDocRef = viewDocRef;
						string targetScreenState = null;
						var title = SR.NavigateToUrl;
						string text = null;

						if (transition.IsSwitchTo)
						{
							// Switch-to points at another state of the same view.
							TargetViewModelViewDocRef = viewDocRef;
							targetScreenState = transition.Target.Scene.Id;

							child = AddSingleStep(flow, ref leafs, metadata, sceneStep, ref hasChildren, TargetViewModelViewDocRef, targetScreenState);
						}
						else if (transition.IsNavigation)
						{
							// Navigation uses the target screen and its scene in place of the
							// current view.
							var nav = (NavigateTarget) transition.Target;
							TargetViewModelViewDocRef = nav.Screen;
							targetScreenState = nav.ScreenScene;

							child = AddSingleStep(flow, ref leafs, metadata, sceneStep, ref hasChildren, TargetViewModelViewDocRef, targetScreenState);
						}
						else if (transition.IsOpenUrl)
						{
							// URL steps carry a title and the target's label but no content view.
							title = SR.NavigateToUrl;
							text = selectedStates.First(t => t.Transition == transition).Label;

							child = AddSingleStep(flow, ref leafs, metadata, sceneStep, ref hasChildren, title:title, text:text);
						}

						// Removes the consumed target so it cannot produce a second step.
						selectedStates.Remove(selectedStates.First(s=>s.Transition == transition));
						
					}
				}

				// Disconnected transitions still produce child steps but no connector to them.
				if (shouldCreateStep && child != null && !transition.IsDisconnected)
				{
					sceneStep.ConnectTo(child);
					hasChildren = true;
				}

				
			}

			if (shouldCreateStep)
			{
				// Removes this scene's own entry once all its transitions have been visited.
				selectedStates.Remove((TargetViewModel)selectedStates.OfType<StateViewModel>().First(s => s.Scene.Id == sceneInstance.Scene.Id));
			}
			return sceneStep;
		}
		/// <summary>
		/// Add the new step to the flow
		/// </summary>
		/// <param name="leafs">number of rows used so far; incremented when the step starts a new row</param>
		/// <param name="shouldIncreaseLeafs">whether the step starts a new row</param>
		/// <param name="targetView">document shown by the step</param>
		/// <param name="targetScreenState">screen state id</param>
		/// <returns>step</returns>
		static Step AddSingleStep(Flow flow, ref int leafs, DesignMetadata metadata, Step parent, ref bool shouldIncreaseLeafs, DocRef targetView = null, string targetScreenState = null, string title = null, string text = null)
		{
			// Example with step height 80: a step on row 2 gets Y 2 × (80 + 100) = 360. A child of
			// a parent at X 0 with width 120 gets X 170.
			if (shouldIncreaseLeafs || parent == null)
				leafs = leafs + 1;

			int createX = parent != null ? (parent.X + parent.Width) + StateHorizontalSpacing : 0;
			double createY = leafs * (metadata.Height + StateVerticalSpacing);

			var step = new Step
			{
				X = createX,
				Y = (int)(createY),
				Width = (int)metadata.Width,
				Height = (int)metadata.Height,
				Title = title ?? string.Empty,
				Text = text ?? string.Empty
			};

			// Content is set only when both view and state are given, so URL steps stay without
			// content.
			if (targetView != null && targetScreenState != null)
			{
				step.ContentView = targetView;
				step.ContentState = targetScreenState;
			}

			flow.Items.Add(step);

			return step;
		}

	}
	#endregion //code
}
#pragma warning restore 1591, 618

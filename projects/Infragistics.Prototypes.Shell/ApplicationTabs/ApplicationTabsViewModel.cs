/*
 * Keeps one tab view model per open project. Each project tab holds its own list of document tabs.
 * Tab-switch and tab-move events from the event aggregator act on the documents of the active
 * project. Changes of the active project are gated by ActiveTabServices, and the shown document
 * content is refreshed through a single debouncing DispatcherTimer. Closing a tab is two-step: the
 * tab is remembered in _closingProjectTabViewModel, a confirmation runs, and
 * AfterConfirmCloseProjectAction then removes and unbinds the tab unless it equals
 * _projectToExclude.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Commands;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Views.Editors;

namespace Infragistics.Prototypes.Shell.ApplicationTabs {   
	public class ApplicationTabsViewModel : ObservableCollection<ProjectTabViewModel>, IDisposable, INotifyPropertyChanged {      
		#region Private Properties
		private readonly ActiveTabServices _activeTabServices;		
		private readonly IShellServices _services;
		/// <summary>
		/// Set by OnProjectTabClose; AfterConfirmCloseProjectAction reads it to know which tab the
		/// confirmation belongs to, and clears it after a non-canceled result.
		/// </summary>
		private ProjectTabViewModel _closingProjectTabViewModel;
		/// <summary>
		/// Set by CloseProjects; a tab equal to this value is kept open when its confirmation
		/// completes.
		/// </summary>
		private ProjectTabViewModel _projectToExclude = null;
	
		private ProjectTabViewModel _activeProject;
		private FrameworkElement _activeDocumentContent;
		
		/// <summary>
		/// Holds at most one pending delayed call; PerformLastDelayedCall stops and replaces it.
		/// </summary>
		private DispatcherTimer _timer;
		private bool _isActiveDocumentContentEnabled;
		private ViewModelBase _dialogContent;
		#endregion
	
		#region Public Methods
		
		public ApplicationTabsViewModel(IShellServices services, ActiveTabServices activeTabServices)
		{
			this._services = services;
			this._services.EventAggregator.GetEvent<SwitchTabEvent>().Subscribe(OnSwitchTabs);
			this._services.EventAggregator.GetEvent<MoveTabEvent>().Subscribe(OnMoveTab);
			// The keyboard counts as disabled whenever document content is not enabled, i.e. while
			// a content switch is pending.
			this._services.EnvironmentServices.ActionManager.IsKeyboardDisabled = GetIsKeyboardDisabled;
			
			this._activeTabServices = activeTabServices;
			this._activeTabServices.Initialize(this);

			this.CreateNewProjectCommand = new DelegateCommand(this.OnCreateNewProject);
			this.BrowseForAProjectCommand = new DelegateCommand(this.OnBrowseForAProject);
			this.ManageSharesCommand = new DelegateCommand(this.OnManageShares);
		}
		
		#endregion
	
		#region Technical pulblic methods.

		public event PropertyChangedEventHandler PropertyChanged = null;
		#endregion
	
		#region Bound Public properties
		public ViewModelBase DialogContent
		{
			get
			{
				return this._dialogContent;
			}
			set
			{
				if (this._dialogContent != value)
				{
					this._dialogContent = value;
					NotifyPropertyChanged("DialogContent");

				}
			}
		}

		public Infragistics.Prototypes.Extensions.Commands.DelegateCommand CreateNewProjectCommand { get; set; }
		public Infragistics.Prototypes.Extensions.Commands.DelegateCommand BrowseForAProjectCommand { get; set; }
		public Infragistics.Prototypes.Extensions.Commands.DelegateCommand ManageSharesCommand { get; set; }


		public ProjectTabViewModel ActiveProject
		{
			get
			{
				return this._activeProject;
			}
			set
			{
				// The change is applied only when the value differs and ActivateProject accepts
				// it; on refusal nothing is stored and no notification is raised.
				if (this._activeProject != value && this._activeTabServices.ActivateProject(value))
				{
					this.ChangeActiveProject(value);
				}
			}			
		}
		public FrameworkElement ActiveDocumentContent
		{
			get
			{
				return this._activeDocumentContent;
			}
			set
			{
				// Raises the notification on every set, even when the value is unchanged.
				this._activeDocumentContent = value;
				NotifyPropertyChanged("ActiveDocumentContent");
			}
		}
		public bool IsActiveDocumentContentEnabled
		{
			get
			{
				return this._isActiveDocumentContentEnabled;
			}
			set
			{
				// The field is written later on the dispatcher, so a read right after setting can
				// still return the old value; GetIsKeyboardDisabled sees the change only after
				// that callback runs.
				Deployment.Current.Dispatcher.BeginInvoke(() =>
				{
					this._isActiveDocumentContentEnabled = value;
					NotifyPropertyChanged("IsActiveDocumentContentEnabled");
				});
			}
		}
		#endregion
	
		#region Internal Visibles
		
		internal bool IsDisposing { get; set; }

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Works on a snapshot copy because Clear follows; IsDisposing is set only when at
			// least one tab exists.
			var items = this.ToList();
			foreach (var item in items)
			{
				this.IsDisposing = true;
				this.Unbind(item);
			}
			this.Clear();
		}

		#endregion

		#region Internal Interface

		public void UpdateActiveDocumentContent()
		{
			// Content is disabled first and re-enabled by SetActiveDocumentContent when the timer
			// fires. With an active document the swap waits 200 ms; otherwise 0 ms, which still
			// runs on a later dispatcher tick.
			this.IsActiveDocumentContentEnabled = false;
			if (this._activeProject == null)
			{
				this.PerformLastDelayedCall(() =>
				{
					this.SetActiveDocumentContent(null);
				}, 0);
				return;
			}

			this.PerformLastDelayedCall(() =>
			{
				// _activeProject is read again at tick time, so the content matches the project
				// active when the timer fires, not when it was scheduled.
				this.SetActiveDocumentContent(this._activeProject != null && this._activeProject.ActiveDocument != null ? this._activeProject.ActiveDocument : null);
			}, this._activeProject.ActiveDocument != null ? 200 : 0);
		}
		
		public void SetActiveDocumentContent(DocumentTabViewModel activeDocument)
		{
			this.ActiveDocumentContent = activeDocument != null ? activeDocument.Content : null;
			this.IsActiveDocumentContentEnabled = true;
		}

		/// <summary>
		/// Only the most recently scheduled action runs. For example, scheduling A with 200 ms and
		/// then B with 0 ms before A's tick drops A, and only B runs.
		/// </summary>
		public void PerformLastDelayedCall(Action action, int delayInMilliseconds)
		{
			if (this._timer != null)
			{
				this._timer.Stop();
				this._timer = null;
			}
			
			this._timer = new DispatcherTimer();
			this._timer.Interval = TimeSpan.FromMilliseconds(delayInMilliseconds);
			this._timer.Tick += (object sender, EventArgs args) =>
			{
				// The timer is stopped and cleared after the first tick, so each action runs once.
				action.Invoke();
				this._timer.Stop();
				this._timer = null;
			};
			this._timer.Start();
		}
		
		public void OnSwitchTabs(SwitchTabEventArgs obj)
		{
			// Ignored while an interactive operation is in progress; OnMoveTab follows the same
			// rule.
			if (this._services.IsInteractiveOperationInProgress)
				return;

			this.ChangeActiveTab(obj.FlowDirection);
		}
		
		public void UpdateOpenDocumentsOrder()
		{
			if (this.ActiveProject != null)
			{
				// Builds the document list in the current tab order, mapped to each document's
				// file content.
				var docRefList = this.ActiveProject.Documents.Select(d => d.OpenItem.File.Content).ToList();

				this._services.EnvironmentServices.UpdateOpenDocumentsOrder(this.ActiveProject.Project, docRefList);
			}
		}
		
		/// <summary>
		/// Returns false for a null project or one already held (compared with ==), otherwise adds
		/// a new tab and returns true.
		/// </summary>
		internal bool Add(Project project, IShellServices services)
		{
			if (project == null || this.Any(x => x.Project == project))
			{
				return false;
			}
			var newItem = new ProjectTabViewModel(project, services, this.OnProjectTabClose, this._activeTabServices, this);
			// This subscription is removed again by Unbind.
			services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(newItem.OnProjectClosed);
			
			this.Add(newItem);
			return true;
		}
		/// <summary>
		/// Reuses the project's tab if one exists; otherwise it creates and subscribes a new one
		/// before adding the document.
		/// </summary>
		internal void Add(OpenItem openItem, IShellServices services)
		{
			var projectVM = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
			if (projectVM != null)
			{
				projectVM.AddDocument(openItem);
			}
			else
			{
				projectVM = new ProjectTabViewModel(openItem.Project, services, this.OnProjectTabClose, this._activeTabServices, this);
				services.EventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(projectVM.OnProjectClosed);
				
				this.Add(projectVM);
				
				projectVM.AddDocument(openItem);
			}
		}
		
		/// <summary>
		/// Cycles the active document with wrap-around. With 3 documents, LeftToRight from index 2
		/// goes to 0, and RightToLeft from 0 goes to 2. With no active document, the first or last
		/// one is chosen.
		/// </summary>
		internal void ChangeActiveTab(FlowDirection direction)
		{
			if (this.ActiveProject != null)
			{
				var activeDoc = this.ActiveProject.Documents.FirstOrDefault(i => i.IsActive == true);

				if (direction == FlowDirection.LeftToRight)
				{
					if (activeDoc != null)
					{
						int index = this.ActiveProject.Documents.IndexOf(activeDoc);

						if (index + 1 < this.ActiveProject.Documents.Count)
							this.ActiveProject.Documents[index + 1].IsActive = true;
						else
							this.ActiveProject.Documents[0].IsActive = true;
					}
					else
					{
						if (this.ActiveProject.Documents.Count > 0)
						{
							this.ActiveProject.Documents[0].IsActive = true;
						}
					}
				}
				else if (direction == FlowDirection.RightToLeft)
				{
					if (activeDoc != null)
					{
						int index = this.ActiveProject.Documents.IndexOf(activeDoc);

						if (index - 1 >= 0)
							this.ActiveProject.Documents[index - 1].IsActive = true;
						else
							this.ActiveProject.Documents[this.ActiveProject.Documents.Count - 1].IsActive = true;
					}
					else
					{
						if (this.ActiveProject.Documents.Count > 0)
						{
							this.ActiveProject.Documents.Last().IsActive = true;
						}
					}
				}
			}
		}

		/// <summary>
		/// True when the project has no tab yet or its tab does not contain the document.
		/// </summary>
		internal bool IsNewItem(OpenItem openItem)
		{
			var projectVM = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
			if (projectVM == null)
			{
				return true;
			}

			return projectVM.FindDocument(openItem) == null;
		}

		/// <summary>
		/// Activates the document first, then its project tab only if that tab is not already
		/// active.
		/// </summary>
		internal void Select(OpenItem openItem)
		{
			var projectVM = this.Items.FirstOrDefault(x => x.Project == openItem.Project);
			if (projectVM == null)
				return;
			var docVM = projectVM.Documents.FirstOrDefault(x => x.OpenItem == openItem);
			if (docVM != null)
				docVM.IsActive = true;
			if (!projectVM.IsActive)
				projectVM.IsActive = true;
		}

		internal void CloseProjects(ProjectTabViewModel projectToExclude)
		{
			if (this._services != null)
			{
				this._projectToExclude = projectToExclude;
				// Every other project goes to the service in one call, all sharing the same
				// confirmation callback.
				this._services.CloseProjects(this.Where(x => x != projectToExclude).Select(x => x.Project), this.AfterConfirmCloseProjectAction);
			}
		}
		internal void CloseProjectTab(ProjectTabViewModel projectTabViewModel)
		{
			if (projectTabViewModel != null)
			{
				// Active state and index are captured before Remove, because both are lost once
				// the tab leaves the collection.
				var isActive = projectTabViewModel.IsActive;
				var projectIndex = this.IndexOf(projectTabViewModel);
				
				this.Remove(projectTabViewModel);
				projectTabViewModel.CloseChildren(null);
				this.Unbind(projectTabViewModel);

				if (isActive)
					this.SetActiveProjectAfterClosure(projectIndex);
			}
		}
		
		internal static void InitializeServices(ActiveTabServices activeTabServices)
		{
			// Lets ActiveTabServices set the active project directly, bypassing the
			// ActivateProject check in the setter.
			activeTabServices.ChangeActiveProjectAction = (ApplicationTabsViewModel me, ProjectTabViewModel p) => me.ChangeActiveProject(p);
		}

	#endregion

		#region Event handlers

		protected void OnProjectTabClose(ProjectTabViewModel projectTabViewModel)
		{
			this._closingProjectTabViewModel = projectTabViewModel;
			projectTabViewModel.CloseProject(this.AfterConfirmCloseProjectAction);
		}
		
		private bool GetIsKeyboardDisabled()
		{
			return !this.IsActiveDocumentContentEnabled;
		}
		
		private void OnMoveTab(MoveTabEventArgs obj)
		{
			if (this._services.IsInteractiveOperationInProgress)
				return;

			this.MoveActiveTab(obj.FlowDirection);
		}
		
		/// <summary>
		/// Moves the active document one slot by removing and reinserting it. With count 3,
		/// LeftToRight at index 1 inserts at 2, and at index 2 it wraps to 0. RightToLeft at index
		/// 0 inserts at count - 1 = 2, the end of the shortened list.
		/// </summary>
		private void MoveActiveTab(FlowDirection direction)
		{
			if (this.ActiveProject != null && this.ActiveProject.Documents.Count > 0)
			{
				var activeDoc = this.ActiveProject.Documents.FirstOrDefault(i => i.IsActive == true);

				if (activeDoc != null)
				{
					var count = this.ActiveProject.Documents.Count;
					var index = this.ActiveProject.Documents.IndexOf(activeDoc);
					this.ActiveProject.Documents.RemoveAt(index);
					if (direction == FlowDirection.LeftToRight)
					{
						if (index + 1 < count)
							this.ActiveProject.Documents.Insert(index + 1, activeDoc);
						else
							this.ActiveProject.Documents.Insert(0, activeDoc);
					}
					else if (direction == FlowDirection.RightToLeft)
					{
						if (index - 1 >= 0)
							this.ActiveProject.Documents.Insert(index - 1, activeDoc);
						else
							this.ActiveProject.Documents.Insert(count - 1, activeDoc);
					}
				}
			}
		}
		
		/// <summary>
		/// Prefers the tab that slid into the closed index, else the one before it. For example,
		/// closing index 2 of 3 leaves 2 tabs; 2 &gt; 2 fails, 2 &gt; 1 holds, so index 1 is
		/// activated.
		/// </summary>
		private void SetActiveProjectAfterClosure(int lastActiveProjectIndex)
		{
			if (lastActiveProjectIndex >= 0 && base.Items.Count > 0)
			{
				if (base.Items.Count > lastActiveProjectIndex)
					this._activeTabServices.ActivateProject(base.Items[lastActiveProjectIndex]);
				else if (base.Items.Count > lastActiveProjectIndex - 1)
					this._activeTabServices.ActivateProject(base.Items[lastActiveProjectIndex - 1]);
			}
		}
		
		private void OnCreateNewProject()
		{
			if (this._services != null)
			{
				this._services.NewProject();
			}
		}
		private void OnBrowseForAProject()
		{
			if (this._services != null)
			{
				this._services.OpenAndActivate();
			}
		}

		/// <summary>
		/// Does nothing without a pending tab. IsClosing is reset even on cancel, but a canceled
		/// result leaves both pending fields as they are.
		/// </summary>
		private void AfterConfirmCloseProjectAction(SaveResult result)
		{
			if (this._closingProjectTabViewModel == null)
				return;

			this._closingProjectTabViewModel.IsClosing = false;

			if (result.IsCanceled)
				return;

			if (this._closingProjectTabViewModel != this._projectToExclude)
			{
				this.CloseProjectTab(this._closingProjectTabViewModel);
			}

			this._projectToExclude = null;
			this._closingProjectTabViewModel = null;
		}

		/// <summary>
		/// Removes the three aggregator subscriptions before letting the tab release its own
		/// bindings.
		/// </summary>
		private void Unbind(ProjectTabViewModel projectTabViewModel)
		{
			if (this._services != null)
			{
				this._services.EventAggregator.GetEvent<DocumentClosedEvent>().Unsubscribe(projectTabViewModel.OnDocumentClosed);
				this._services.EventAggregator.GetEvent<ProjectSavedEvent>().Unsubscribe(projectTabViewModel.OnProjectSaved);
				this._services.EventAggregator.GetEvent<ProjectClosedEvent>().Unsubscribe(projectTabViewModel.OnProjectClosed);
			}
			projectTabViewModel.Unbind();
		}

		[LocalizationRequired(false)]
		private void NotifyPropertyChanged(String propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		private void ChangeActiveProject(ProjectTabViewModel project)
		{
			// The field must be set before UpdateActiveDocumentContent, which reads _activeProject
			// to choose the content and delay.
			this._activeProject = project;
			this.UpdateActiveDocumentContent();
			this.NotifyPropertyChanged("ActiveProject");
			

		}
		
		private void OnManageShares()
		{
			// Requires an active project, because _activeProject.Project is read to build the
			// shares dialog.
			this.DialogContent = new Infragistics.Prototypes.Extensions.DialogContentViewModel
			{
				Title = SR.ProjectHomeToolbar_ManageShares,
				IsOpen = true,
				Content = new Prototypes.Shell.Shares.ManageSharesViewModel(this._services, this._services.LegacySharingServices, this._services.NotificationServices, this._activeProject.Project, null)
			};
		} 
		 
		#endregion
	}
}

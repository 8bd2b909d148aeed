/*
 * A project entry that also keeps its own newest-first list of recent designs and a selected
 * design. LoadDesigns fills that list from a DataCollection of RecentlyUsedReference items and
 * subscribes to its CollectionChanged, so later additions and removals in that source are copied
 * into RecentDesigns. RemoveDesign with a view model also removes the reference through the
 * environment services. The overloads taking a RecentlyUsedReference or a DocRef change only the
 * local list, and record the selection held before the removal so the change handler can reselect
 * the design after it is added again.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public class RecentlyOpenedProjectViewModel : RecentlyOpenedItemViewModel
	{
		/// <summary>
		/// Used only to reach EnvironmentServices when recent references are removed.
		/// </summary>
		private readonly IShellServices _services;
		/// <summary>
		/// Snapshot of SelectedDesign taken by the reference-based RemoveDesign overloads; the
		/// change handler reads it to reselect a design that was removed and then added again.
		/// </summary>
		private RecentlyOpenedItemViewModel _selectedDesignBeforeRemove;
		private RecentlyOpenedItemViewModel _selectedDesign;

		public RecentlyOpenedProjectViewModel(IShellServices services)
		{
			_services = services;

			RecentDesigns = new SortedObservableCollection<RecentlyOpenedItemViewModel>(new RecentlyOpenedItemComparer());
		}

		public SortedObservableCollection<RecentlyOpenedItemViewModel> RecentDesigns { get; private set; }

		public RecentlyOpenedItemViewModel SelectedDesign
		{
			get
			{
				return _selectedDesign;
			}
			set
			{
				_selectedDesign = value;
				RaisePropertyChanged("SelectedDesign");
			}
		}

		public void FilterDesigns()
		{
			// Iterates over a copy because RemoveDesign changes RecentDesigns during the loop.
			var designsCopy = RecentDesigns.ToList();

			foreach (RecentlyOpenedItemViewModel design in designsCopy)
			{
				// A design whose file no longer exists on disk is dropped both here and from the
				// environment's recent list.
				if (!System.IO.File.Exists(design.File.FullName))
				{
					RemoveDesign(design);
				}
			}
		}

		public void RemoveDesign(RecentlyOpenedItemViewModel designItem)
		{
			RecentDesigns.Remove(designItem);
			// Removes the entry from this project's recent list in the environment, identified by
			// the project's reference and the design's reference.
			_services.EnvironmentServices.RemoveRecentlyUsedReference(Reference, designItem.Reference);
			
            // Remove the RecentlyUsedReference from environment if the RecentDesigns collection becomes empty.
			if (RecentDesigns.Count == 0)
			{
				_services.EnvironmentServices.RemoveRecentlyUsedReference(Reference);
			}
		}

		/// <summary>
		/// Populate the list of RecentDesigns for the SelectedProject.
		/// </summary>
		/// <param name="recentlyUsedDesigns"></param>
		internal void LoadDesigns(DataCollection<RecentlyUsedReference> recentlyUsedDesigns)
		{
			if (recentlyUsedDesigns == null)
			{
				return;
			}

			RecentDesigns.Clear();

			// Unsubscribing before subscribing keeps a repeated load of the same collection from
			// attaching the handler twice.
			recentlyUsedDesigns.CollectionChanged -= OnRecentlyUsedDesignCollectionChanged;
			recentlyUsedDesigns.CollectionChanged += OnRecentlyUsedDesignCollectionChanged;

			foreach (RecentlyUsedReference recentDesign in recentlyUsedDesigns)
			{
				var recentDesignItem = new RecentlyOpenedItemViewModel
									  {
										  IsLoose = recentDesign.IsLoose,
										  Reference = recentDesign.Reference,
										  LastOpened = recentDesign.LastOpened,
									  };

				RecentDesigns.Add(recentDesignItem);
			}
			// Because the list is sorted newest first, the most recent design is selected; the
			// result is null when there are no designs.
			SelectedDesign = RecentDesigns.FirstOrDefault();
		}

		internal void RemoveDesign(RecentlyUsedReference recentDesign)
		{
			// The snapshot is taken even when recentDesign is null or no design matches it.
			_selectedDesignBeforeRemove = SelectedDesign;

			if (recentDesign != null)
			{
				// Only the first design with an equal Reference is removed.
				RecentlyOpenedItemViewModel toBeRemovedDesign = RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference);

                if (toBeRemovedDesign != null)
				{
					RecentDesigns.Remove(toBeRemovedDesign);
				}
			}
		}

        internal void RemoveDesign(DocRef recentDesignReference)
        {
            _selectedDesignBeforeRemove = SelectedDesign;

            if (recentDesignReference != null)
            {
                RecentlyOpenedItemViewModel toBeRemovedDesign = RecentDesigns.FirstOrDefault(x => x.Reference == recentDesignReference);

                if (toBeRemovedDesign != null)
                {
                    RecentDesigns.Remove(toBeRemovedDesign);
                }
            }
        }
		
		private void OnRecentlyUsedDesignCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			// Only the first entry of NewItems and of OldItems is handled; any further entries in
			// the same change are ignored.
			if (e.NewItems != null && e.NewItems.Length > 0)
			{
				var recentDesign = e.NewItems[0] as RecentlyUsedReference;
				if (recentDesign != null)
				{
					if (RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference) != null)
					{
                        // This is a lift to the top. Remove the item and re-add it later 
                        // since our recently opened designs list always sorts most-recent-first.
						RemoveDesign(recentDesign); 
					}

                    // Add the new item where it should be per the sort order
				    RecentDesigns.Add(new RecentlyOpenedItemViewModel { Reference = recentDesign.Reference, LastOpened = recentDesign.LastOpened });
				}
			}

			if (e.NewItems != null && e.NewItems.Length > 0)
			{
				var recentDesign = e.NewItems[0] as RecentlyUsedReference;

                
				if (recentDesign != null && _selectedDesignBeforeRemove != null)
				{
					// Both sides are in local time, because the LastOpened getter returns local
					// time. When the old selection's open time equals the added reference's time,
					// the newly created view model is selected, since the old instance was removed
					// from the list.
					if(_selectedDesignBeforeRemove.LastOpened == recentDesign.LastOpened.ToLocalTime())					
						{
							SelectedDesign = RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference);					
						}
				}
			}

			if (e.OldItems != null && e.OldItems.Length > 0)
			{
				var recentDesign = e.OldItems[0] as RecentlyUsedReference;
				// A removal in the source collection removes the matching design from the local
				// list.
				RemoveDesign(recentDesign);
			}

		}
	}
}

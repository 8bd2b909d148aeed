/*
 * View model for one recent project, holding its recent designs in a collection built with
 * RecentlyOpenedItemComparer. LoadDesigns fills that collection from a DataCollection of
 * RecentlyUsedReference and subscribes to the source's changes, so later additions and removals
 * there are mirrored here. The public RemoveDesign also removes the entry through the environment
 * services. The internal overloads only update the local list, and they remember the selected
 * design so it can be selected again after a re-add.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
	public class RecentlyOpenedProjectViewModel : RecentlyOpenedItemViewModel
	{
		private readonly IShellServices _services;
		/// <summary>
		/// Set by every internal RemoveDesign call, even when nothing is removed, and checked when
		/// a design is added back so the selection can be restored.
		/// </summary>
		private RecentlyOpenedItemViewModel _selectedDesignBeforeRemove;
		private RecentlyOpenedItemViewModel _selectedDesign;


		// Properties
		public SortedObservableCollection<RecentlyOpenedItemViewModel> RecentDesigns { get; private set; }
		public RecentlyOpenedItemViewModel SelectedDesign
		{
			get { return _selectedDesign; }
			set
			{
				_selectedDesign = value;
				base.RaisePropertyChanged("SelectedDesign");
			}
		}

		// Constructors
		public RecentlyOpenedProjectViewModel(IShellServices services)
		{
			_services = services;
			RecentDesigns = new SortedObservableCollection<RecentlyOpenedItemViewModel>(new RecentlyOpenedItemComparer());
		}

		// Methods
		public void FilterDesigns()
		{
			// We need a clone of the recents, since we are going
			//	to remove the items from the list we are iterating
			List<RecentlyOpenedItemViewModel> clone = RecentDesigns.ToList();
			// A design whose file no longer exists on disk is removed both from this list and from
			// the environment's recent list.
			foreach (RecentlyOpenedItemViewModel itemVM in clone)
			{
				if (!System.IO.File.Exists(itemVM.File.FullName))
				{
					RemoveDesign(itemVM);
				}
			}
		}

		public void RemoveDesign(RecentlyOpenedItemViewModel designItem)
		{
			RecentDesigns.Remove(designItem);
			// Also removes the entry from the stored recent list under this project's reference.
			_services.EnvironmentServices.RemoveRecentlyUsedReference(this.Reference, designItem.Reference);
		}


		// Internals
		internal void LoadDesigns(DataCollection<RecentlyUsedReference> recentlyUsedDesigns)
		{
			// Handling null designs cases, this should never happen
			// But just in case if there was some error, the "recentDesigns" can be null.

			if (recentlyUsedDesigns == null)
			{
				// A null source leaves the current designs and subscription as they are.
				return;
			}

			RecentDesigns.Clear();
			// Removing the handler before adding it keeps a single subscription if LoadDesigns is
			// called again with the same collection.
			recentlyUsedDesigns.CollectionChanged -= this.OnRecentlyUsedDesignCollectionChanged;
			recentlyUsedDesigns.CollectionChanged += this.OnRecentlyUsedDesignCollectionChanged;

			foreach (RecentlyUsedReference recentDesign in recentlyUsedDesigns)
			{
				var viewModel = new RecentlyOpenedItemViewModel()
				{
					IsLoose = recentDesign.IsLoose,
					Reference = recentDesign.Reference,
					LastOpened = recentDesign.LastOpened
				};

				RecentDesigns.Add(viewModel);
			}
			// Selects the first design, or null when the source is empty.
			SelectedDesign = RecentDesigns.FirstOrDefault();
		}

		internal void RemoveDesign(RecentlyUsedReference recentDesign)
		{
			this._selectedDesignBeforeRemove = this.SelectedDesign;

			if (recentDesign != null)
			{
				// Matches by Reference using ==, and only the first matching entry is removed.
				var itemVM = RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference);
				if (itemVM != null)
				{
					RecentDesigns.Remove(itemVM);
				}
			}
		}

		internal void RemoveDesign(DocRef recentDesignReference)
		{
			this._selectedDesignBeforeRemove = this.SelectedDesign;

			if (recentDesignReference != null)
			{
				var itemVM = RecentDesigns.FirstOrDefault(x => x.Reference == recentDesignReference);
				if (itemVM != null)
				{
					RecentDesigns.Remove(itemVM);
				}
			}
		}

		private void OnRecentlyUsedDesignCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			// Only the first new item is used. An existing entry with the same reference is
			// removed first, so reopening a design replaces its entry with one carrying the new
			// time.
			if (e.NewItems != null && e.NewItems.Length > 0)
			{
				var recentDesign = e.NewItems[0] as RecentlyUsedReference;

				if (recentDesign != null)
				{
					if (RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference) != null)
						this.RemoveDesign(recentDesign);

					RecentDesigns.Add(new RecentlyOpenedItemViewModel() { Reference = recentDesign.Reference, LastOpened = recentDesign.LastOpened });
				}

				// If the design selected before that removal has the same open time as the new
				// entry, the new entry is selected. Both sides are in local time because
				// LastOpened converts when read.
				if (recentDesign != null && this._selectedDesignBeforeRemove != null && this._selectedDesignBeforeRemove.LastOpened == recentDesign.LastOpened.ToLocalTime())
					this.SelectedDesign = this.RecentDesigns.FirstOrDefault(x => x.Reference == recentDesign.Reference);
			}

			if (e.OldItems != null && e.OldItems.Length > 0)
			{
				// Only the first removed item is mirrored. An item that is null or not a
				// RecentlyUsedReference removes nothing.
				var recentDesign = e.OldItems[0] as RecentlyUsedReference;
				this.RemoveDesign(recentDesign);
			}
		}
	}
}

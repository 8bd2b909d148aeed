/*
 * Builds the picker's categories from the singleton icon catalog, giving each icon a view model in
 * each of its categories. Two lists named "All" are kept. The first is an unfiltered master list
 * of unique icons and is never shown. The second is part of Categories and is rebuilt by Search
 * from the master list. Double-clicking an icon raises IconSelectedEvent, with that icon's view
 * model as the sender.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class IconCatalogViewModel : ViewModelBase
	{

		#region Members

		private IconCatalog _catalog;
		private HashSet<string> _allIconNames;

		/// <summary>
		/// Both hold the same IconViewModel instances; only _boundAllCategory is added to
		/// Categories and changes with the search text.
		/// </summary>
		private IconCategoryViewModel _allCategory, _boundAllCategory;

		#endregion

		public IconCatalogViewModel()
		{
			// The comparer orders categories by ordinal, case-sensitive name comparison, so the
			// order of additions in LoadViewModel does not decide the display order.
			Categories = new SortedObservableCollection<IconCategoryViewModel>(new CategoryComparer());
			// The catalog must be loaded first, because LoadViewModel reads _catalog.Elements.
			LoadCatalog();
			LoadViewModel();
		}

		#region Properties

		public SortedObservableCollection<IconCategoryViewModel> Categories { get; set; }

		public IconCategoryViewModel BoundAllCategory
		{
			get { return _boundAllCategory; }
			set
			{
				_boundAllCategory = value; 
				RaisePropertyChanged("BoundAllCategory");
			}
		}
		
		#endregion

		#region Public Methods

		public void Search(string text)
		{
			FilterCatalog(text);
		}

		public IconViewModel GetIcon(string name)
		{
			// The lookup ignores case. It returns a new view model that is not one of the
			// instances in Categories and has no double-click command. Its Name is the argument as
			// passed, not the catalog's casing.
			var iconEntry = _catalog.Elements.FirstOrDefault(i => string.Compare(name, i.Name, StringComparison.OrdinalIgnoreCase) == 0);
			if (iconEntry != null)
			{
				return
					new IconViewModel
					{
						Name = name,
						Categories = new ObservableCollection<string>(iconEntry.Categories),
						Keywords = new ObservableCollection<string>(iconEntry.Keywords),
						Path = iconEntry.Path,
					};
			}
			return null;
		}

		#endregion

		#region Internal Methods

		private void LoadCatalog()
		{
			_catalog = IconCatalog.GetInstance();
		}

		private void LoadViewModel()
		{
			Categories.Clear();
			_allIconNames = new HashSet<string>();

			_allCategory = new IconCategoryViewModel 
						   { 
							   Name = "All", 
							   Icons = new ObservableCollection<IconViewModel>()
						   };

			_boundAllCategory = new IconCategoryViewModel
			{
				Name = "All",
				Icons = new ObservableCollection<IconViewModel>()
			};

			Categories.Add(_boundAllCategory);

			// Entries named exactly "Unknown" never reach any category.
			foreach (var iconCatalog in _catalog.Elements.Where(e => e.Name != "Unknown"))
			{
				foreach (var category in iconCatalog.Categories)
				{
					// This is break, not continue: the first unsupported category skips the rest
					// of that icon's categories. If an icon's first category is unsupported, the
					// icon is added nowhere, not even to All.
					if(!Features.SupportsIconCategory(category))
						break;

					var currentCategory = Categories.FirstOrDefault(c => c.Name == category);

					if (currentCategory == null)
					{
						currentCategory = new IconCategoryViewModel
											  {
												  Name = category,
												  Icons = new ObservableCollection<IconViewModel>()
											  };

						Categories.Add(currentCategory);
					}

					// A new instance is created per category, so an icon in two categories has two
					// view models. The command captures this instance, so it becomes the event's
					// sender.
					var icon =
						new IconViewModel
							{
								Name = iconCatalog.Name,
								Keywords = new ObservableCollection<string>(iconCatalog.Keywords),
								Categories = new ObservableCollection<string>(iconCatalog.Categories),
								Path = iconCatalog.Path
							};
					icon.ItemDoubleClicked = new ListBoxCommand( x =>
						{
							if (IconSelectedEvent != null)
							{
								IconSelectedEvent(icon, new EventArgs());
							}
						});

					currentCategory.Icons.Add(icon);

					// HashSet.Add returns false for a name already seen (compared
					// case-sensitively). The All lists therefore keep only the first instance of
					// each icon.
					if (_allIconNames.Add(icon.Name))
					{
						_allCategory.Icons.Add(icon);
						_boundAllCategory.Icons.Add(icon);
					}
				}
			}
		}

		private void FilterCatalog(string text)
		{
			var lowerCaseText = text.ToLowerInvariant();

			// Rebuilds the bound list from the master list each time. Blank text matches every
			// icon, which restores the full list. If nothing matches, SelectedIcon is left
			// unchanged.
			_boundAllCategory.Icons.Clear();
			var isFirstIcon = true;
			
			foreach (var icon in _allCategory.Icons)
			{
				// An icon matches on a substring of its lowercased name, any keyword or any
				// category name. For example, "arr" matches an icon named "Arrow".
				if (string.IsNullOrWhiteSpace(text) || icon.Name.ToLower(CultureInfo.InvariantCulture).
							Contains( lowerCaseText ) 
					|| icon.Keywords.Any(k => k.ToLowerInvariant().Contains( lowerCaseText ) )
					|| icon.Categories.Any(k => k.ToLowerInvariant().Contains(lowerCaseText)))
				{
					_boundAllCategory.Icons.Add( icon );

					if(isFirstIcon)
						_boundAllCategory.SelectedIcon = icon;
					isFirstIcon = false;
				}
			}
		}

		#endregion

		#region Types

		private class CategoryComparer : IComparer<IconCategoryViewModel>
		{
			public int Compare(IconCategoryViewModel x, IconCategoryViewModel y)
			{
				return string.CompareOrdinal(x.Name, y.Name);
			}
		}
		#endregion

		#region Events

		public event EventHandler IconSelectedEvent; 
		#endregion
	}

}

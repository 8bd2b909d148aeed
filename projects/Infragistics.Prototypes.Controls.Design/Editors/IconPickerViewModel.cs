/*
 * Wraps an IconCatalogViewModel for the icon picker. It exposes the categories, tracks the
 * selected category and the search text, and forwards icon double-clicks as its own
 * IconSelectedEvent. Non-blank search text switches to the catalog's search category and filters
 * it. Choosing any other category clears the text. The last chosen category name is static, so a
 * new picker reopens on it.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class IconPickerViewModel : ViewModelBase
	{
		/// <summary>
		/// Static, so the value is shared by every picker instance in the process.
		/// </summary>
		private static string _LastSelectedCategory;

		private readonly IconCatalogViewModel _iconCatalogViewModel; 
		private IconCategoryViewModel _currentCategory;
		private string _text;
		private string _lastSearchValue;

		public IconPickerViewModel()
		{
			_iconCatalogViewModel = new IconCatalogViewModel();
            // Re-raises the event with the catalog's sender, which is the double-clicked icon view
            // model.
            _iconCatalogViewModel.IconSelectedEvent += (sender, args) =>
				{
					if (IconSelectedEvent != null)
					{
						IconSelectedEvent(sender, args);
					}
				};

			_lastSearchValue = string.Empty;
			_text = string.Empty;
		}

		public ObservableCollection<IconCategoryViewModel> IconCategoryViewModel { get { return _iconCatalogViewModel.Categories; } }

		public IconCategoryViewModel SelectedCategory
		{
			get { return _currentCategory; }
			set
			{
				_currentCategory = value;
				RaisePropertyChanged("SelectedCategory");

				// preserve the most recent category selected
				if(value != null)
					_LastSelectedCategory = value.Name;

				// This is a reference comparison. Search assigns the bound category itself, so the
				// search does not clear its own text and the setters do not recurse.
				if (_currentCategory != _iconCatalogViewModel.BoundAllCategory)
				{
					// only clear if a category different to the search category is selected
					Text = string.Empty;
				}
			}
		}

		public string Text
		{
			get { return _text; }
			set
			{
				// Assigning the current value again only raises PropertyChanged and does not
				// search again.
				if (_lastSearchValue != value)
				{
					_text = value;
                    Search(value);
					_lastSearchValue = value;
				}

				RaisePropertyChanged("Text");
			}
		}

		public void SelectIcon(Icon icon)
		{
            // When a remembered category exists, it wins and the icon's own category is ignored.
            // Otherwise the search category, preselected by TrySetInitialSelectedCategory, is
            // replaced by the icon's first category when one is found.
            if (!TrySetInitialSelectedCategory())
            {
                // only set if no previous category was selected - otherwise always show the last selected one

                if (icon != null && !string.IsNullOrWhiteSpace(icon.CatalogId))
                {
                    var iconViewModel = _iconCatalogViewModel.GetIcon(icon.CatalogId);
                    if (iconViewModel != null)
                    {
                        var categoryName = iconViewModel.Categories.FirstOrDefault();

                        if (categoryName != null)
                            SelectedCategory =
                                _iconCatalogViewModel.Categories.First(c => c.Name == categoryName);
                    }
                }
            }

			// SelectedCategory is non-null here, because TrySetInitialSelectedCategory always
			// assigns a category.
			SelectedCategory.SelectIcon( icon );
		}

		/// <summary>
		/// Search by icon name and keywords including categories for all icons
		/// </summary>
		private void Search( string value )
		{
			// Blank text keeps the current category and only resets the filter to all icons.
			if (!string.IsNullOrWhiteSpace(value))
			{
				SelectedCategory = _iconCatalogViewModel.BoundAllCategory;
			}

            _iconCatalogViewModel.Search(value);

		}

        /// <summary>
        /// Both paths assign SelectedCategory. The fallback therefore stores "All" as the
        /// remembered name, so later calls find the search category by that name and return true.
        /// </summary>
        private bool TrySetInitialSelectedCategory()
        {
            if (!string.IsNullOrEmpty(_LastSelectedCategory))
            {
                var iconCategoryViewModel = _iconCatalogViewModel.Categories.FirstOrDefault(x => x.Name == _LastSelectedCategory);

                if (iconCategoryViewModel != null)
                {
                    SelectedCategory = iconCategoryViewModel;
                    return true;
                }                
            }
            // pre-select the all icon category as none were found
            SelectedCategory = _iconCatalogViewModel.BoundAllCategory;
            return false;
        }
		#region Events

		public event System.EventHandler IconSelectedEvent; 
		#endregion
	}
}

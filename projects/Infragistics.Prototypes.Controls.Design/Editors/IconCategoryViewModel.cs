/*
 * Holds a named group of icon view models and its current selection, and notifies bound views when
 * SelectedIcon changes. SelectIcon turns a model Icon into that selection by matching its
 * CatalogId against each icon's Name.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public class IconCategoryViewModel : ViewModelBase
	{
		private IconViewModel _selectedIcon;

		public string Name { get; set; }

		public ObservableCollection<IconViewModel> Icons { get; set; }

		public IconViewModel SelectedIcon
		{
			get { return _selectedIcon; }
			set
			{
				_selectedIcon = value; 
				// Raised on every set, even when the value is unchanged.
				RaisePropertyChanged("SelectedIcon");
			}
		}

		/// <summary>
		/// Exact ordinal match on CatalogId; if nothing matches, SelectedIcon becomes null.
		/// </summary>
		public void SelectIcon(Icon icon)
		{
			SelectedIcon = icon == null ? null : Icons.FirstOrDefault( i => string.Compare(i.Name, icon.CatalogId, System.StringComparison.Ordinal) == 0);
		}
	}
}

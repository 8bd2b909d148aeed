/*
 * A check box editor that shows itself only when at least one edited icon has a non-empty selected
 * path in the icon catalog. Activated records every value source as an Icon and subscribes to its
 * changes, each change re-checks visibility, and Deactivated unsubscribes and clears the list.
 */
using System.Collections.Generic;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class IconSelectedCheckboxEditor : CheckBoxEditor
    {
        /// <summary>
        /// Kept so Deactivated unsubscribes exactly the icons Activated subscribed to.
        /// </summary>
        private readonly List<Icon> _currentlyEditingIcons = new List<Icon>();

		public override void Activated()
        {
            for (int i = 0; i < ValueSources.Count; i++)
            {
                // The cast relies on every value source being an Icon.
                var icon = (Icon)ValueSources[i];
                _currentlyEditingIcons.Add(icon);
                icon.PropertyChanged += CurrentlyEditingIconPropertyChanged;
            }
            UpdateVisibility();
        }

        public override void Deactivated()
        {
            for (int i = 0; i < _currentlyEditingIcons.Count; i++)
            {
                _currentlyEditingIcons[i].PropertyChanged -= CurrentlyEditingIconPropertyChanged;
            }
            _currentlyEditingIcons.Clear();
        }

        private void CurrentlyEditingIconPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            UpdateVisibility();
        }

        private void UpdateVisibility()
        {
            var _visibilityHidden = System.Windows.Visibility.Collapsed;
            var _visibilityVisible = System.Windows.Visibility.Visible;

            // hide the editor if none of the selected icons are valid
            this.Visibility = _visibilityHidden;
            // Starts collapsed and shows on the first icon that passes; an empty list stays
            // collapsed.
            for (int i = 0; i < _currentlyEditingIcons.Count; i++)
            {
                if (CanBeSelected(_currentlyEditingIcons[i]))
                {
                    this.Visibility = _visibilityVisible;
                    break;
                }
            }
        }

        private bool CanBeSelected(Icon icon)
        {
            IconCatalogEntry iconCatalogEntry;
            // True only when the CatalogId is in the catalog and that entry has a SelectedPath.
            return IconCatalog.GetDictionaryInstance().TryGetValue(icon.CatalogId, out iconCatalogEntry) && !string.IsNullOrEmpty(iconCatalogEntry.SelectedPath);
        }
    }
}

/*
 * Checkbox editor that is shown only while at least one of the icons being edited has a catalog
 * entry with a selected image path. Activated records the icons from ValueSources and listens to
 * their property changes. Deactivated detaches and forgets them. The calls must alternate:
 * Activated twice in a row would add each icon again and subscribe twice.
 */
#region Using directives

using System.Collections.Generic;

using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor.EditControls;

#endregion // Using directives

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    public class IconSelectedCheckboxEditor : CheckBoxEditor
    {
        private readonly List<Icon> _currentlyEditingIcons = new List<Icon>();

        public override void Activated()
        {
            for (int i = 0; i < this.ValueSources.Count; i++)
            {

                // Every value source is cast to Icon, so the editor only applies to Icon objects.
                Icon current = (Icon)this.ValueSources[i];

                _currentlyEditingIcons.Add(current);

                current.PropertyChanged += CurrentlyEditingIconPropertyChanged;
            }

            UpdateVisibility();
        }

        /// <summary>
        /// Detaches each handler added in Activated before clearing, so the icons no longer hold
        /// this editor.
        /// </summary>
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
            // Starts collapsed and becomes visible on the first icon that qualifies. With no icons
            // it stays collapsed.
            this.Visibility = System.Windows.Visibility.Collapsed;

            for (int i = 0; i < _currentlyEditingIcons.Count; i++)
            {
                if (this.CanBeSelected(_currentlyEditingIcons[i]))
                {
                    this.Visibility = System.Windows.Visibility.Visible; 
                    return;
                }
            }
        }

        private bool CanBeSelected(Icon icon)
        {
            IconCatalogEntry entry;
            // Qualifies only when the icon's CatalogId is found in the catalog and that entry's
            // SelectedPath is neither null nor empty.
            return IconCatalog.GetDictionaryInstance().TryGetValue(icon.CatalogId, out entry) && !string.IsNullOrEmpty(entry.SelectedPath);
        }
    }
}

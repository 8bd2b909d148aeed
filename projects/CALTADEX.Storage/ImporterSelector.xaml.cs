/*
 * Puts a dropdown in a grid column header that assigns a column importer to that column. The list
 * of choices is built once, by reflection, as a static cache shared by every selector. It holds
 * one instance of each ColumnImporter subclass, sorted by localized name, with an empty "select"
 * entry first. On load the combo shows the entry matching the column's current importer, and a new
 * selection writes the chosen instance back to the column and raises OnChanged. Opening the
 * dropdown resizes its popup relative to the page height.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    public partial class ImporterSelector : UserControl
    {
        /// <summary>
        /// The property is registered with Column as its owner and is set on the header's Column
        /// object, not on this control. Its change callback does nothing.
        /// </summary>
        public static readonly DependencyProperty ImporterProperty =
            DependencyProperty.Register("Importer", typeof (ColumnImporter), typeof (Column),
                                        new PropertyMetadata(null,
                                                             delegate(DependencyObject Obj,
                                                                      DependencyPropertyChangedEventArgs Args) { }));

        /// <summary>
        /// Wraps an importer so the combo can show a localized name. A wrapper with a null Importer
        /// acts as the "no importer" placeholder.
        /// </summary>
        public class ImporterContainer 
        {
            public ColumnImporter Importer;

            public string Name
            {
                get
                {
                    if (Importer == null)
                        return Localization.Localize("SelectImporter");
                    return Localization.Localize(Importer.Id);
                }
            }

            /// <summary>
            /// Entries are matched by runtime type, not by reference, so a column holding any
            /// instance of an importer class selects that class's entry. A null wrapper importer
            /// matches only null.
            /// </summary>
            public bool Match(ColumnImporter Importer)
            {
                if (this.Importer == null)
                    return Importer == null;
                if (Importer == null) return false;
                return this.Importer.GetType() == Importer.GetType();
            }

            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Built on first access and kept for the life of the application, so every selector shows
        /// the same list and the same importer instances.
        /// </summary>
        private static List<ImporterContainer> _AllImporters;

        public static List<ImporterContainer> AllImporters
        {
            get
            {
                if (_AllImporters == null)
                {
                    _AllImporters = new List<ImporterContainer>();
                    // Only subclasses declared in ColumnImporter's own assembly are found, and
                    // each one is created through its parameterless constructor.
                    foreach (var Type in typeof (ColumnImporter).Assembly.GetTypes())
                        if (Type.IsSubclassOf(typeof (ColumnImporter)))
                            _AllImporters.Add(new ImporterContainer
                                {Importer = (ColumnImporter) Activator.CreateInstance(Type)});
                    // The sort uses the localized names at build time, and that order is kept even
                    // if localization changes later.
                    _AllImporters.Sort(delegate(ImporterContainer a, ImporterContainer b)
                                      {
                                          return Comparer<string>.Default.Compare(a.Name, b.Name);
                                      });
                    // The placeholder is inserted after sorting, so it always stays at index 0 and
                    // is never sorted among the real importers.
                    _AllImporters.Insert(0, new ImporterContainer());
                }
                return _AllImporters;
            }
        }

        public ImporterSelector()
        {
            InitializeComponent();
            Loaded += ImporterSelector_Loaded;
        }


        private void ImporterSelector_Loaded(object sender, RoutedEventArgs e)
        {
            // ItemsSource is set before the column check, so the combo has its items even when the
            // header has no column.
            ImportersCombo.ItemsSource = AllImporters;
            var HeaderCell = this.FindParentOfType<HeaderCellControl>();
            var Column = HeaderCell.Column;
            if (Column == null)
                return;
            // A column with no importer yields null, which matches the placeholder, so the combo
            // shows the "select" prompt.
            var Importer = Column.GetValue(ImporterProperty) as ColumnImporter;
            foreach (var Entry in AllImporters)
                if (Entry.Match(Importer))
                {
                    ImportersCombo.SelectedIndex = AllImporters.IndexOf(Entry);
                    break;
                }
        }

        public event EventHandler OnChanged;

        private void ImportersCombo_SelectionChanged(object sender, EventArgs e)
        {
            var HeaderCell = this.FindParentOfType<HeaderCellControl>();
            var Column = HeaderCell.Column;
            // The shared instance from the static list is stored on the column, so two columns
            // that choose the same importer hold the same object. Choosing the placeholder stores
            // null.
            Column.SetValue(ImporterProperty, ((ImporterContainer) ImportersCombo.SelectedItem).Importer);
            if (OnChanged != null)
                OnChanged(this, new EventArgs());
        }

        private void ImportersCombo_DropDownOpened(object sender, EventArgs e)
        {
            // Relies on the combo's template having a Grid whose first child is a Border around a
            // Grid whose first child is the Popup. A different template breaks these casts.
            var Layout0 = VisualTreeHelper.GetChild(ImportersCombo, 0) as Grid;
            var Layout1 = ((Border) Layout0.Children[0]).Child as Grid;
            var Popup = Layout1.Children[0] as Popup;
            ((Border) Popup.Child).Width=500;
            // The popup is set to 500 wide and two thirds of the page height, rounded down. For
            // example, a page 700 high gives a height of 466.
            var Page = this.FindParentOfType<Page>();
            ((Border) Popup.Child).Height = Math.Floor(2*Page.ActualHeight/3);
        }


    }
}

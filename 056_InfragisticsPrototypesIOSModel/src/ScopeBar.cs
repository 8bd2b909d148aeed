/*
 * Builds a search-style composite of two toolbars, a search bar, a cancel button and a segmented
 * control, and gives them stable ids. The constructor creates every child through the public
 * property setters, so each assignment goes through the data-object value path rather than writing
 * the fields directly. LabelModels then derives each child's id from one base id. It depends on
 * every child and the segmented control's container being set, which OnInitialized guarantees for
 * a freshly built instance.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Codegen;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Style;
using Infragistics.Prototypes.Model.Views.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.IOS.Model.Editors;

namespace Infragistics.Prototypes.IOS.Model
{
    /// <summary>
    /// A <see cref="ScopeBar"/> will show an <see cref="Toolbar"/>,an <see cref="SearchBar"/> and a <see cref="SegmentedControl"/>.
    /// </summary>
    [ModelType()]
    [ControlDesignMetadata(Width = 320, Height = 390, ImageResource = "IOSSegmentedControlImage", ControlName = "ScopeBar",Index=1,DisplayInToolbox=false)]
    public partial class ScopeBar : CompositeControl
    {
        /// <summary>
        /// Backing fields for the child parts; they are written only through
        /// DataObjectImpl.SetDataObjectValue in the setters below.
        /// </summary>
        private Toolbar _toolbar1;
        private Toolbar _toolbar2;
        private SearchBar _searchBar;
        private ActionButton _cancelButton;
        private SegmentedControl _segmentedControl;

        public ScopeBar()
        {
            OnInitialized();
        }

        [DisplayAppearance(DisplayOnSmartElementView=true)]
        public Toolbar Toolbar1
        {
            get { return this._toolbar1; }
            set
            {
                // The reference check skips the data-object update when the same instance is
                // assigned again, so no change is recorded for a no-op.
                if (this._toolbar1 != value)
                    DataObjectImpl.SetDataObjectValue<Toolbar>(this, ScopeBar.Toolbar1Property, value, null, ref _toolbar1);
            }
        }

        [DisplayAppearance(DisplayOnSmartElementView=true)]
        public Toolbar Toolbar2
        {
            get { return this._toolbar2; }
            set
            {
                if (this._toolbar2 != value)
                    DataObjectImpl.SetDataObjectValue<Toolbar>(this, ScopeBar.Toolbar2Property, value, null, ref _toolbar2);
            }
        }

        [DisplayAppearance(DisplayOnSmartElementView=true)]
        public SearchBar SearchBar
        {
            get { return this._searchBar; }
            set
            {
                if (this._searchBar != value)
                    DataObjectImpl.SetDataObjectValue<SearchBar>(this, ScopeBar.SearchBarProperty, value, null, ref _searchBar);
            }
        }

        /// <summary>
        /// Gets a reference to the <see cref="ActionButton"/> used to cancel the search.
        /// </summary>
        [DisplayAppearance(DisplayOnSmartElementView=true)]
        public ActionButton CancelButton
        {
            get { return this._cancelButton; }
            set
            {
                if (this._cancelButton != value)
                    DataObjectImpl.SetDataObjectValue<ActionButton>(this, ScopeBar.CancelButtonProperty, value, null, ref _cancelButton);
            }
        }

        [DisplayAppearance(DisplayOnSmartElementView=true)]
        public SegmentedControl SegmentedControl
        {
            get { return this._segmentedControl; }
            set
            {
                if (this._segmentedControl != value)
                    DataObjectImpl.SetDataObjectValue<SegmentedControl>(this, ScopeBar.SegmentedControlProperty, value, null, ref _segmentedControl);
            }
        }

        /// <summary>
        /// Assigns ids from baseId. For example, "sb" gives "sb_toolbar1", "sb_searchbar",
        /// "sb_cancel" and "sb_containers", and the four default items become "sb_container_0"
        /// through "sb_container_3". A null child would throw here.
        /// </summary>
        public override void LabelModels(string baseId)
        {
            this.Toolbar1.Id = baseId+"_toolbar1";
            this.Toolbar2.Id = baseId+"_toolbar2";
            this.SearchBar.Id  = baseId + "_searchbar";
            this.CancelButton.Id = baseId + "_cancel";
            // Only the segmented control's container and its items get ids here, not the segmented
            // control itself.
            this.SegmentedControl.Container.Id = baseId + "_containers";

            // Item ids follow list order, so reordering items changes which id each item gets on
            // the next call.
            for (int i = 0; i < this.SegmentedControl.Container.Items.Count; i++)
            {
                this.SegmentedControl.Container.Items[i].Id = baseId + "_container_" + i;
            }
        }

        private void OnInitialized()
        {
            // Both toolbars get this same opaque background value, with alpha 0xFF.
            var color = Color.FromArgb(0xFF, 0x6B, 0x87, 0xB0);
            this.Toolbar1 = new Toolbar(){Background=color};
            this.Toolbar2 = new Toolbar(){Background=color};
            this.SearchBar = new SearchBar();
            this.CancelButton = new ActionButton();
            this.SegmentedControl = new SegmentedControl();
            // Adds four segments in order, and only the first starts selected.
            this.SegmentedControl.Container.AddItem(SR.From,true);
            this.SegmentedControl.Container.AddItem(SR.To,false);
            this.SegmentedControl.Container.AddItem(SR.Subject,false);
            this.SegmentedControl.Container.AddItem(SR.All, false);
        }
    }
}

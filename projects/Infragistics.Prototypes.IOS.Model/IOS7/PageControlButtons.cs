/*
 * An iOS 7 variant of the page button strip, registered as its own designer type that is hidden
 * from the toolbox. It re-implements item creation, adding and removal with the same
 * PageControlItem rules as the base and uses a lighter default buttons color. When an item is
 * added, it checks the type and then calls UpdateDependenciesForSelected instead of the base
 * OnItemAdded.
 */
using System;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Model.IOS7 {
    public class PageControlButtons : Infragistics.Prototypes.IOS.Model.PageControlButtons {
        public static readonly DataType DataTypeInstance;

        static PageControlButtons() {
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model.IOS7", "PageControlButtons", DataTypeKind.Class, typeof(PageControlButtons), typeof(Infragistics.Prototypes.IOS.Model.PageControlButtons), null, t => new PageControlButtons(), null, null);
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);

            var metadata = new ControlDesignMetadata();
            metadata.Width = double.NaN;
            metadata.Height = double.NaN;
            metadata.ResizeDirection = ResizeDirections.None;
            // Hidden from the toolbox; PageControl creates it inside its OnInitialized.
            metadata.DisplayInToolbox = false;
            metadata.ControlName = SR.PageControl;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);
        }

        public override ButtonBarItem CreateItem(string content, bool isSelected) {
            return new PageControlItem {
                Text = content,
                IsSelected = isSelected,
            };
        }

        public override void AddItem(ButtonBarItem bbi) {
            // Items that are not PageControlItem are dropped silently here, while OnItemAdded
            // throws for the same mismatch.
            var pci = bbi as PageControlItem;
            if (pci != null) {
                this.Items.Add(pci);
            }
        }

        public override void Remove(ButtonBarItem bbi) {
            // A ButtonBarItem that is not a PageControlItem is cast to null before being handed to
            // Remove.
            this.Items.Remove(bbi as PageControlItem);
        }

        protected override void OnItemAdded(ButtonBarItem item) {
            if (!(item is PageControlItem)) {
                throw new Exception("Wrong item type for PageControlButtons, it should be " + typeof(PageControlItem).Name);
            }

            // The base OnItemAdded is not called, so the base class's added-item handling is
            // replaced by this refresh of the selection-dependent state.
            this.UpdateDependenciesForSelected();
        }

        protected override Color GetDefaultButtonsColor()
        {
            // Light opaque gray (198, 198, 198). The base class reads this virtual both in
            // Initialize and in the ButtonsColor property default, so the override changes both.
            return Color.FromArgb(255, 198, 198, 198);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }
    }

}

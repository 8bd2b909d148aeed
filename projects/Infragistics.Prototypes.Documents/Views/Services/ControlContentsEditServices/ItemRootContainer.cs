/*
 * Edit-mode root for an item inside an items control, where editing is allowed only while the item
 * is selected and ends once it is deselected. Between Resume and Suspend it listens to model
 * property changes, and Suspend unsubscribes before calling the base. Z-order arrangement is done
 * on the parent items control rather than on the item.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    public class ItemRootContainer : ContainerEditorRootContainer
    {
        private readonly ViewDesignerServices _services;
        private readonly ItemBase _item;
        private readonly IItemsControl _parentElement;

        public ItemRootContainer(ItemBase item, ViewDesignerServices services) : base(item as IEditableContainer, services)
        {
            _item = item;
            _services = services;
            // The cast throws if the item's parent is not an IItemsControl. The parent captured
            // here is what later selection changes are compared against.
            _parentElement = (IItemsControl)item.ParentElement;
        }

        public ItemBase Item { get { return _item; } }

        public override string ContainerDescription
        {
            get
            {
                return SR.TabItem;
            }
        }

        public override bool CanEdit()
        {
            return base.CanEdit() && Item.IsSelected;
        }

        public override void Resume(ContainerEditSource containerEditSource)
        {
            base.Resume(containerEditSource);
            _services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
        }

        public override void Suspend(ContainerEditSource containerEditSource)
        {
            _services.ModelServices.ModelPropertyChanged -= OnModelPropertyChanged;
            base.Suspend(containerEditSource);
        }

        public override bool EndEditAfterStateChange()
        {
            return base.EndEditAfterStateChange() || !_item.IsSelected;
        }

        protected override void SetEditMode(bool editMode)
        {
            ContainerDesignMetadata.SetEditMode(_item, editMode);
        }

        protected override ViewElement GetElementForZOrderArrange()
        {
            return (ViewElement)_parentElement;
        }

        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == ItemBase.IsSelectedProperty)
            {
                var item = (ViewElement)sender;

                // Selecting or deselecting any item under the same parent, this one included, ends
                // the current container edit.
                if (item.ParentElement == _parentElement)
                {
                    _services.ContainerEditServices.EndEditCurrentContainer(ContainerEditSource.Other);
                }
            }
        }
    }
}

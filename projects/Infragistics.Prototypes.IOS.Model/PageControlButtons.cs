/*
 * Implements a selectable strip of page items that steers a ContainerList and stores one extra
 * serialized property, ButtonsColor. The static constructor registers the DataType, the
 * ButtonsColor DataProperty and designer metadata for both; the property's default comes from the
 * virtual GetDefaultButtonsColor. The color is reached through the typed property, the
 * GetValue/SetValue overrides and WriteValues, all backed by the _buttonsColor field. The
 * controlled container is looked up lazily in CompositeParts. The strip counts as part of a page
 * control only when a ContainerList with the same key is present, and removing the strip by hand
 * also removes that container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.IOS.Model.Editors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.IOS.Model {
    public class PageControlButtons : TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>, IButtonBar, ICompositeControlPart {
        /// <summary>
        /// Cached after the first successful lookup and never cleared, so reassigning
        /// CompositeParts later does not change a container that has already been found.
        /// </summary>
        private ContainerList _container;
        private Color _buttonsColor;
        public static readonly DataType DataTypeInstance;
        public static readonly DataProperty ButtonsColorProperty;

        static PageControlButtons() {
            // LoadTypeMembers is passed so that the type's member list contains
            // ButtonsColorProperty.
            DataTypeInstance = new DataType("Infragistics.Prototypes.IOS.Model", "PageControlButtons", DataTypeKind.Class, typeof(PageControlButtons), typeof(TextItemsControl<ButtonBarItem, ButtonBarItemEventArgs>), null, t => new PageControlButtons(), LoadTypeMembers, null);
            // The default is computed per object through the virtual method, so a subclass such as
            // the iOS 7 strip reports its own default color.
            ButtonsColorProperty = DataProperty.Create<PageControlButtons, Color>(DataTypeInstance, "ButtonsColor", ColorDataType.Instance, obj => GetDefaultButtonsColorFor(obj), DataPropertyFlags.None);

            // Capacity 1 for the type here and for the property below, each matching one
            // AddMetadata call.
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var metadata = new ControlDesignMetadata();
            metadata.Width = double.NaN;
            metadata.Height = double.NaN;
            metadata.ResizeDirection = ResizeDirections.None;
            metadata.DisplayInToolbox = false;
            metadata.ControlName = SR.PageControl;
            DataObjectImpl.AddMetadata(DataTypeInstance, metadata);

            DataObjectImpl.SetMetadataCapacity(ButtonsColorProperty, 1);
            var colorMetadata = new PropertyDesignMetadata();
            colorMetadata.Description = SR.ButtonsColor;
            DataObjectImpl.AddMetadata(ButtonsColorProperty, colorMetadata);
        }

        public PageControlButtons() {
            // Initialize calls a virtual method, so a subclass override already runs here, before
            // the subclass constructor body.
            Initialize();
        }

        /// <summary>
        /// Gets and sets the color of the buttons
        /// </summary>
        public Color ButtonsColor {
            get {
                return _buttonsColor;
            }
            set {
                if (_buttonsColor != value) {
                    // Equal values are skipped. The field is passed by ref so that
                    // DataObjectImpl.SetValue can write the new color into it.
                    DataObjectImpl.SetValue(this, ButtonsColorProperty, value, null, ref _buttonsColor);
                }
            }
        }

        /// <summary>
        /// Get the <see cref="ContainerList"/> that this buttons bar controls.
        /// </summary>
        public ContainerList Container {
            get {
                // When CompositeParts is null, or holds no ContainerList, the result is null and
                // the lookup is tried again on the next access.
                if (this._container == null && this.CompositeParts != null) {
                    this._container = this.CompositeParts.OfType<ContainerList>().FirstOrDefault();
                }

                return this._container;
            }
        }

        /// <summary>
        /// Gets and sets the parts the <see cref="PageControlButtons"/> composite elements
        /// </summary>
        public IEnumerable<Control> CompositeParts { get; set; }

        /// <summary>
        /// Checks if it is part of the <see cref="PageControl"/>
        /// </summary>
        /// <param name="elements">Elements to check with</param>
        /// <returns>True if its part of the <see cref="PageControl"/>, otherwise false</returns>
        public bool OtherPartsPresentIn(IEnumerable<ICompositeControlPart> elements) {
            // Both conditions must hold on the same element. For example, PageControl gives its
            // content and its buttons one GUID, so this returns true when that content is in the
            // list; an empty list gives false.
            var thisKey = ((DataObject)this).GetKey();
            return elements.Any(element => element.GetKey() == thisKey && element is ContainerList);
        }

        /// <summary>
        /// Removes the controlled container when getting removed by user
        /// </summary>
        public override void OnUserRemove() {
            // With no container found, removal has nothing to cascade to.
            if (this.Container == null) {
                return;
            }

            // Remove the container from its parent.
            var p = this.Container.ParentElement as IContainer;
            // The container is removed only when its parent implements IContainer; otherwise it is
            // left in place.
            if (p != null) {
                p.Remove(this.Container);
            }
        }

        public virtual ButtonBarItem CreateItem(string content, bool isSelected) {
            return new PageControlItem {
                Text = content,
                IsSelected = isSelected,
            };
        }

        public virtual void AddItem(ButtonBarItem bbi) {
            var pci = bbi as PageControlItem;
            if (pci != null) {
                this.Items.Add(pci);
            }
        }

        public virtual void Remove(ButtonBarItem bbi) {
            this.Items.Remove(bbi as PageControlItem);
        }

        /// <summary>
        /// get the item at the specified index
        /// </summary>
        /// <param name="index">item index</param>
        /// <returns>any item in the PageControlItem collection</returns>
        public ButtonBarItem ElementAt(int index) {
            // No bounds check here; the index goes straight to Items.
            return this.Items[index];
        }

        public ButtonBarItem FindItem(Func<ButtonBarItem, bool> condition) {
            // Returns null when no item satisfies the condition.
            return this.Items.FirstOrDefault(condition);
        }

        void IButtonBar.SelectItem(ButtonBarItem item) {
            // Explicit interface implementation that forwards to the inherited SelectItem.
            base.SelectItem(item);
        }

        protected override ButtonBarItemEventArgs CreateItemEventArgs(ButtonBarItem item) {
            return new ButtonBarItemEventArgs(item);
        }

        protected override void OnItemAdded(ButtonBarItem item) {
            if (!(item is PageControlItem)) {
                // Rejects any other ButtonBarItem type with a plain Exception before the base
                // class handles the item.
                throw new Exception("Wrong item type for PageControlButtons, it should be " + typeof(PageControlItem).Name);
            }

            base.OnItemAdded(item);
        }

        protected override void CustomCopyFrom(DataObject source, CloneContext context) {
            base.CustomCopyFrom(source, context);
            // After the base copy, CompositeControl.CustomCopyFrom is also run on the source and
            // this copy with the same clone context.
            CompositeControl.CustomCopyFrom(source, this, context);
        }

        /// <summary>
        /// Get default color for the buttons
        /// </summary>
        /// <returns><see cref="Color"/> to use as buttons default color</returns>
        protected virtual Color GetDefaultButtonsColor()
        {
            // Dark opaque gray (86, 94, 104), used unless a subclass overrides it.
            return Color.FromArgb(255, 86, 94, 104);
        }

        public override DataType GetDataType() {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer) {
            // Writes the color before the base values, straight from the field.
            writer.WriteObject(ButtonsColorProperty, _buttonsColor);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty prop, bool createDefaultInstance) {
            if (prop == ButtonsColorProperty) {
                // The createDefaultInstance flag is not used for this property.
                return ButtonsColor;
            }

            return base.GetValue(prop, createDefaultInstance);
        }

        protected override void SetValue(DataProperty prop, object value) {
            if (prop == ButtonsColorProperty) {
                // The setter is used so its unchanged-value check still applies; a value that is
                // not a Color throws InvalidCastException.
                ButtonsColor = (Color)value;
                return;
            }

            base.SetValue(prop, value);
        }

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection) {
            // The collection holds exactly one member declared by this type.
            collection.Capacity = 1;
            collection.Add(ButtonsColorProperty);
        }

        private static Color GetDefaultButtonsColorFor(PageControlButtons obj) {
            // Static bridge that lets the property's default lambda reach the protected virtual
            // method.
            return obj.GetDefaultButtonsColor();
        }

        private void Initialize() {
            ButtonsColor = GetDefaultButtonsColor();
        }
    }
}

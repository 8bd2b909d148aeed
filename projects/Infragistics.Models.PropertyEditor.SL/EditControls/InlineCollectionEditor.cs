using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Represents a collection editor.
    /// </summary>
    public class InlineCollectionEditor : PropertyEditorControl
    {
		/// <summary>
		/// Gets or sets the item style.
		/// </summary>
		/// <value>The item style.</value>
		public System.Windows.Style ItemStyle
		{
			get { return (System.Windows.Style)this.GetValue(InlineCollectionEditor.ItemStyleProperty); }
			set { this.SetValue(InlineCollectionEditor.ItemStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="ItemStyleProperty"/> dependency property
		/// </summary>
		public static readonly System.Windows.DependencyProperty ItemStyleProperty = System.Windows.DependencyProperty.Register("ItemStyle", typeof(System.Windows.Style), typeof(InlineCollectionEditor), null);
		/// <summary>
		/// Gets or sets the style of the inner editor.
		/// </summary>
		/// <value>The inner editor style.</value>
		public System.Windows.Style InnerEditorStyle
		{
			get { return (System.Windows.Style)this.GetValue(InlineCollectionEditor.InnerEditorStyleProperty); }
			set { this.SetValue(InlineCollectionEditor.InnerEditorStyleProperty, value); }
		}
		/// <summary>
		/// Identifies the <see cref="InnerEditorStyleProperty"/> dependency property
		/// </summary>
		public static readonly System.Windows.DependencyProperty InnerEditorStyleProperty = System.Windows.DependencyProperty.Register("InnerEditorStyle", typeof(System.Windows.Style), typeof(InlineCollectionEditor), null);
		/// <summary>
		/// Gets or sets the inner editor type.
		/// </summary>
		/// <value>The inner editor type.</value>
		public System.Type InnerEditorType { get; set; }
		/// <summary>
		/// Gets or sets type of the item editors have to instantiate when new item is added to the collection.
		/// </summary>
		/// <value>The type of the item.</value>
		public System.Type ItemType { get; set; }
		/// <summary>
		/// Gets or sets the edit item action.
		/// </summary>
		/// <value>The edit item action.</value>
		public Action<object, object> EditItemAction { get; set; }
		/// <summary>
		/// Gets or sets the items source.
		/// </summary>
		/// <value>The items source.</value>
        public System.Collections.IList ItemsSource
        {
            get { return (System.Collections.IList)this.GetValue(InlineCollectionEditor.ItemsSourceProperty); }
            set { this.SetValue(InlineCollectionEditor.ItemsSourceProperty, value); }
        }
        /// <summary>
        /// Identifies the <see cref="ItemsSourceProperty"/> dependency property
        /// </summary>
        public static readonly System.Windows.DependencyProperty ItemsSourceProperty = System.Windows.DependencyProperty.Register("ItemsSource", typeof(System.Collections.IList), typeof(InlineCollectionEditor), null);
        /// <summary>
        /// Gets the collection.
        /// </summary>
        /// <value>The collection.</value>
        public IList ListValue
        {
            get
            {
                return this.Value as IList;
            }
        }

		private System.Windows.Controls.Button _addButton;
		private ItemsControl _items;
		private bool _itemsUpdated;
        private InlineCollectionItemEditor _editedItem;

		/// <summary>
		/// Creates an instance of the <see cref="InlineCollectionEditor"/>
		/// </summary>
		public InlineCollectionEditor()
		{
			this.DefaultStyleKey = typeof(InlineCollectionEditor);
			this.ShowOnDifferentValues = false;

			// Stop any inline edit when the control leaves the tree, so no item is left in edit
			// state.
			this.Unloaded += (sender, e) => this.StopEditCollectionItem();
		}

        /// <summary>
        /// Creates an instance of the <see cref="InlineCollectionEditor"/>
        /// </summary>
        /// <param name="defaultInnerEditor">The default type of inner editor - textual editors will not have any specific functionality if initialized directly with <see cref="InnerEditorType"/>, but will have it if initialized as <paramref name="defaultInnerEditor"/></param>
        public InlineCollectionEditor(Type defaultInnerEditor)
            : this()
        {
            this.InnerEditorType = defaultInnerEditor;
        }

		/// <summary>
		/// Compares objects of the <paramref name="editorExpectedType"/>.
		/// </summary>
        /// <param name="collectionItem1">Collection item.</param>
		/// <param name="collectionItem2">Collection item.</param>
        /// <param name="editorExpectedType">Type expected by editor.</param>
		/// <returns>True when collection items are equal.</returns>
        public bool RepresentSameValue(object collectionItem1, object collectionItem2, Type editorExpectedType)
		{
			// Same reference, or both null, counts as equal without converting.
			if (collectionItem1 == collectionItem2)
				return true;
			// Exactly one null is never equal, and null is never passed to Convert.
			if (collectionItem1 == null || collectionItem2 == null)
				return false;

            // Both items are converted to the type the item editor works with. Values of different
            // runtime types that convert to the same value therefore count as equal.
            object t1 = this.PropertyEditor.MetadataService.Convert(collectionItem1, editorExpectedType);
            object t2 = this.PropertyEditor.MetadataService.Convert(collectionItem2, editorExpectedType);

            // The == here compares references on object, so Equals is needed for boxed values such
            // as ints.
            return t1 == t2 || (t1 != null && t1.Equals(t2));
		}

		/// <summary>
		/// Invoked when the Template's tree has been generated.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// The template is expected to supply parts named "AddButton" and "Items".
			_addButton = this.GetTemplateChild("AddButton") as System.Windows.Controls.Button;
            _addButton.Click += new RoutedEventHandler(AddButtonClick);

			_items = this.GetTemplateChild("Items") as ItemsControl;
			// Value may have been set before the template existed, so item editors are built here
			// once _items is available.
			this.UpdateItemsIfNeeded();
		}

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="newItem">The new item.</param>
		public void AddItem(object newItem)
		{
            // Only one item may be in edit state, so any current edit is ended first.
            StopEditCollectionItem();
			// added item will be on the end of collection
			InlineCollectionItemEditor item = CreateNewItem(newItem);
			item.EditorVisible = true;
			item.ApplyTemplate();
			EditCollectionItem(item);
			// needed if source is something other, than IList, e.g. ObservableCollection
			this.ItemsSource.Add(newItem);

            // The whole working copy is reported as the new value, not the single added item.
            InvokePropertyChanged(this.ItemsSource);
		}

		/// <summary>
		/// Removes item
		/// </summary>
		/// <param name="itemDataContext">The item to remove.</param>
        public void RemoveItem(object itemDataContext)
        {
            StopEditCollectionItem();
			// Editors are matched by reference on DataContext. With the same instance listed
			// twice, the first editor is the one removed.
			FrameworkElement itemEditor = _items.Items.OfType<FrameworkElement>().FirstOrDefault(x => x.DataContext == itemDataContext);
            _items.Items.Remove(itemEditor);
            this.ItemsSource.Remove(itemEditor.DataContext);

            InvokePropertyChanged(this.ItemsSource);
        }

		/// <summary>
		/// Edits item.
		/// </summary>
		/// <param name="editedItem">The edited item.</param>
        public void EditItem(object editedItem)
        {
            StopEditCollectionItem();
            // Matched by reference, so editedItem must be the very instance an item editor already
            // shows.
            InlineCollectionItemEditor editor = _items.Items.OfType<InlineCollectionItemEditor>().FirstOrDefault(it => it.DataContext == editedItem);
            editor.DataContext = editedItem;
			editor.UpdateEditorValue(editedItem);
            this.EditCollectionItem(editor);

            InvokePropertyChanged(this.ItemsSource);
        }

		/// <summary>
		/// Gets the expected type of the control.
		/// </summary>
		/// <returns></returns>
        public override Type GetControlExpectedType()
        {
            return typeof(System.Collections.IList);
        }

		/// <summary>
		/// Sets the property value.
		/// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="value">The value.</param>
        public override void SetPropertyValue(object obj, object value)
        {
            // The property's own collection is updated in place rather than replaced.
            IList collectionValue = (IList)Property.GetValue(obj);
            IList list1 = (IList)value;
            // Relies on _items holding at least list1.Count item editors in the same order as
            // list1.
            for (int i = 0; i < list1.Count; i++)
            {
                InlineCollectionItemEditor editorItem = (InlineCollectionItemEditor)_items.Items[i];

                // A missing or different entry is inserted at i, so the old entries shift right
                // and are not overwritten. The trailing loop then trims the surplus. For example,
                // target [a,b] and value [a,x] become [a,x,b] and then [a,x].
                if (collectionValue.Count <= i || !RepresentSameValue(list1[i], collectionValue[i], editorItem.EditorControl.GetControlExpectedType()))
                {
                    PropertyEditorControl itemEditor = editorItem.EditorControl;
                    // Takes the item editor's current value and converts it to the runtime type of
                    // list1[i], so list1[i] must not be null.
                    object newValue = Property.ConvertTo(itemEditor.Value, list1[i].GetType(), itemEditor.PropertyEditor.MetadataService);
                    collectionValue.Insert(i, newValue);
                }
            }
            // When the target is not longer than list1, countDiff is zero or negative and nothing
            // is removed.
            int countDiff = collectionValue.Count - list1.Count;
            for (int i = 0; i < countDiff; i++)
            {
                collectionValue.RemoveAt(collectionValue.Count - 1);
            }
        }

		/// <summary>
		/// Checks if passed values are equal.
		/// </summary>
        /// <param name="value1">The value1.</param>
        /// <param name="value2">The value2.</param>
        public override bool EqualValues(object value1, object value2)
        {
            IList list1 = value1 as IList;
            IList list2 = value2 as IList;
            if (list1 != null && list2 != null)
            {
                // Lists of different lengths differ, and two empty lists are equal. Anything that
                // is not two lists, including two nulls, is unequal.
                if (list1.Count != list2.Count)
                    return false;
                if (list1.Count == 0)
                    return true;
                // The type used for comparison is taken from the first element of list1 and
                // applied to every position.
                Type type = GetInnerEditorExpectedTypeForObject(list1[0], this.PropertyEditor.MetadataService);
                for (int i = 0; i < list1.Count; i++)
                {
                    if (!RepresentSameValue(list1[i], list2[i], type))
                        return false;
                }
                return true;
            }
            return false;
        }

		/// <summary>
		/// Removes the Collection item as if user applied DELETE.
		/// </summary>
		/// <param name="item">Cross platform presentation appearance item.</param>
        public void SimulateDelete(object item)
        {
            // GetItem maps the item through its index in ItemsSource, so editors must be in
            // ItemsSource order.
            var itemEditor = this.GetItem(item);
            itemEditor.SimulateDelete();
        }

		/// <summary>
		/// Stops the edit collection item.
		/// </summary>
        public void StopEditCollectionItem()
        {
            if (_editedItem != null)
            {
                var itemToStop = _editedItem;
                _editedItem.GoToReadOnlyState();
                // Keyboard focus moves to the collection editor so it does not stay on an item
                // that has just become read-only. _editedItem itself is cleared only in
                // CollectionItemEndEdit.
                if (FocusManager.GetFocusedElement() == itemToStop)
                {
                    this.Focus();
                }
            }
        }

        #region Private methods

        #region Static methods

#pragma warning disable 612,618
        private static Type GetInnerEditorExpectedTypeForObject(object dataContext, IMetadataService metadataService)
#pragma warning restore 612,618
        {
            // The expected type is that of the editor control that would be created for
            // dataContext.
            return InlineCollectionItemEditor.CreateEditorControl(null, dataContext).GetControlExpectedType();
        }
#endregion // Static methods

        #region Overriden methods
        /// <summary>
		/// Configures the edit events.
		/// </summary>
        protected override void ConfigureEditEvents()
        {
        }

		/// <summary>
		/// Values the property changed.
		/// </summary>
        protected override void ValueChanged()
        {
            // ValueChanged can arrive before the template is applied, so the template is forced to
            // get _items.
            if (_items == null)
                this.ApplyTemplate();
            var listValue = this.Value as IList;
            if (listValue == null)
                return;
            // Editing works on a copy, and the property's collection is written only through
            // SetPropertyValue. CloneList gives null for an empty list whose type has no
            // parameterless constructor, and then the items are not rebuilt.
            ItemsSource = CloneList(listValue);
            if (ItemsSource == null)
                return;
            // ItemType is inferred only while it is unset, so an explicit ItemType is kept.
            if (ItemType == null)
                InitializeItemType();
            // The flag is cleared so UpdateItemsIfNeeded compares the new copy with the existing
            // item editors.
            _itemsUpdated = false;
            this.UpdateItemsIfNeeded();
        }
        #endregion // Overriden methods

        private static IList CloneList(IList listValue)
        {
            IList result;
            Type listType = listValue.GetType();
            // The same list type is kept when it can be constructed. Otherwise a List<T> is built,
            // with T taken from the first element's runtime type, which then must not be null.
            if (listType.GetConstructor(Type.EmptyTypes) != null)
            {
                result = (IList)Activator.CreateInstance(listType);
            }
            else
            {
                Type type = typeof(List<>);
                if (listValue.Count > 0)
                {
                    Type listItemType = listValue[0].GetType();
                    Type genericType = type.MakeGenericType(listItemType);
                    result = (IList)Activator.CreateInstance(genericType);
                }
                else
                {
                    return null;
                }
            }
            // Shallow copy: the elements are shared with the original list.
            foreach (object item in listValue)
            {
                result.Add(item);
            }
            return result;
        }

        private void UpdateItemsIfNeeded()
        {
            if (_items == null)
                return;
            if (!_itemsUpdated)
            {
                // Existing item editors are kept when they already match ItemsSource position by
                // position. Otherwise all of them are recreated.
                if (!this.ValueUpdated())
                {
                    _items.Items.Clear();
                    foreach (var item in this.ItemsSource)
                    {
                        CreateNewItem(item);
                    }
                }
                _itemsUpdated = true;
            }
        }

        private bool ValueUpdated()
        {
			// With no ItemsSource there is nothing to build, so it reports up to date.
			if (this.ItemsSource == null)
			{
				return true;
			}

            if (_items.Items.Count != this.ItemsSource.Count)
                return false;

			int i = 0;
			foreach(object itemData in _items.Items)
			{
                if (!object.Equals(this.ItemsSource[i], ((FrameworkElement)itemData).DataContext))
					return false;
				i++;
			}
			return true;
        }

        private void AddButtonClick(object sender, RoutedEventArgs e)
        {
			object newItem = null;
			// Without an ItemType, a null entry is added.
			if (ItemType != null)
				newItem = this.InstantiateNewItem(newItem);

            AddItem(newItem);
        }

        private object InstantiateNewItem(object newItem)
        {
            // Order matters. A parameterless constructor is tried first, then string, which has
            // none, gets an empty string, then value types get their default. Any other type
            // returns newItem unchanged.
            if (this.ItemType.GetConstructor(Type.EmptyTypes) != null)
            {
                newItem = Activator.CreateInstance(this.ItemType);
            }
            else if (typeof(string) == this.ItemType)
            {
                newItem = string.Empty;
            }
            else if (this.ItemType != null && this.ItemType.IsValueType)
            {
                newItem = Activator.CreateInstance(this.ItemType);
            }
            return newItem;
        }

        private void CollectionItemBeginEdit(object sender, EventArgs e)
        {
            // The item is remembered so StopEditCollectionItem and EditCollectionItem can end its
            // edit later.
            this._editedItem = (InlineCollectionItemEditor)sender;
            this.RaiseBeginEdit();
        }

        private void CollectionItemEndEdit(object sender, EventArgs e)
        {
            this._editedItem = null;
            this.RaiseEndEdit();
        }

        private void InitializeItemType()
        {
            if (this.ItemsSource != null)
            {
                if (this.ItemsSource.Count > 0)
                {
                    // A non-empty list uses its first element's runtime type. An empty generic
                    // list uses its first type argument, for example int for List<int>. An empty
                    // non-generic list leaves ItemType null.
                    this.ItemType = this.ItemsSource[0].GetType();
                }
                else
                {
                    Type[] itemTypes = this.ItemsSource.GetType().GetGenericArguments();
                    if (itemTypes.Count() > 0)
                    {
                        this.ItemType = itemTypes.First();
                    }
                }
            }
        }

        private InlineCollectionItemEditor CreateNewItem(object newItem)
        {
            // Styles, editor type and EditItemAction are copied when the item is created. Later
            // changes to these properties do not reach existing items.
            var item = new InlineCollectionItemEditor(newItem) { Style = this.ItemStyle, EditorType = this.InnerEditorType, EditorStyle = this.InnerEditorStyle, EditItemAction = this.EditItemAction };
			
			item.Deleted += new EventHandler(CollectionItemDeleted);
			item.GoToNextItem += new EventHandler(ItemCollectionItemGoToNextItem);
			item.ValueChanged += new EventHandler<PropertyChangeEventArgs>(ItemCollectionItemValueChanged);
			item.BeginEdit += new EventHandler(CollectionItemBeginEdit);
            item.EndEdit += new EventHandler(CollectionItemEndEdit);
			// Appended at the end, matching the position AddItem's value takes in ItemsSource.
			_items.Items.Add(item);
			return item;
        }

        private void ItemCollectionItemGoToNextItem(object sender, EventArgs e)
        {
            StopEditCollectionItem();
            int index = _items.Items.IndexOf(sender);
            // From the last item, a new item is appended and edited. Otherwise the next item
            // enters edit state. This relies on editors and ItemsSource having the same count.
            if (index == this.ItemsSource.Count - 1)
            {
                this.AddItem(this.ItemType != null ? this.InstantiateNewItem(null) : null);
            }
            else
            {
                this.EditCollectionItem((InlineCollectionItemEditor)_items.Items[index + 1]);
            }
        }

        private void ItemCollectionItemValueChanged(object sender, PropertyChangeEventArgs e)
        {
            int index = _items.Items.IndexOf(sender);
            // With an EditItemAction set, the working copy is not modified here, but the change is
            // still reported.
            if (EditItemAction == null)
            {
                // must go both for change notification (NPC, pure Silverlight .Net 3 does not work with ObservableCollection)
                this.ItemsSource.Insert(index, e.NewValue);
                this.ItemsSource.RemoveAt(index + 1);
            }

            InvokePropertyChanged(this.ItemsSource);
        }

        private void CollectionItemDeleted(object sender, EventArgs e)
        {
            StopEditCollectionItem();
            // The removal is wrapped in begin and end edit so it is reported as one edit.
            this.RaiseBeginEdit();
            InlineCollectionItemEditor editor = (InlineCollectionItemEditor)sender;
			this.RemoveItem(editor.DataContext);
            this.RaiseEndEdit();
        }

		private InlineCollectionItemEditor GetItem(object item)
		{
			int index = this.ItemsSource.IndexOf(item);
			return (InlineCollectionItemEditor)_items.Items[index];
		}

        private void EditCollectionItem(InlineCollectionItemEditor editor)
        {
            // Re-editing the current item is a no-op. Otherwise the previous item goes read-only,
            // so at most one item is in edit state.
            if (_editedItem == editor)
                return;

            if (_editedItem != null && _editedItem != editor)
            {
                _editedItem.GoToReadOnlyState();
            }

            _editedItem = editor;
            editor.GoToEditState();
        }

        private void StopEditOnEvent(object sender, RoutedEventArgs e)
        {
            StopEditCollectionItem();
        }
        #endregion // Private methods
    }
}

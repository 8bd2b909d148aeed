/*
 * Hosts a control that builds one editor control for each browsable configured property of one or
 * several loaded objects and writes edits back to those objects. Load first calls Reset. For each
 * property it then creates an editor, resolves its style, places it in a category group, in Items
 * or in a grid cell, wires its events, registers it in name-keyed caches and fills it from the
 * objects. With several objects, GetProperties merges same-named properties into
 * MultipleEditableProperty wrappers and prunes those that conflict. Edits arrive through
 * OnVisualControlPropertyChanged, which converts, validates and applies the value, and restores
 * the previous values when an exception is thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;

namespace Infragistics.Models.PropertyEditor
{
    /// <summary>
    /// Control for displaying and editing properties of objects.
    /// </summary>
    public class DataPropertyEditor : Control
    {
        /// <summary>
        /// Identifies the <see cref="Items"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<FrameworkElement>), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="EmbeddedItems"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EmbeddedItemsProperty = DependencyProperty.Register("EmbeddedItems", typeof(ObservableCollection<FrameworkElement>), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="SelectedObjectName"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectNameProperty = DependencyProperty.Register("SelectedObjectName", typeof(string), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="PropertiesPanelTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty PropertiesPanelTemplateProperty = DependencyProperty.Register("PropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="DefaultGroupPropertiesPanelTemplate"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupPropertiesPanelTemplateProperty = DependencyProperty.Register("DefaultGroupPropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="DefaultCaptionWidth"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultCaptionWidthProperty = DependencyProperty.Register("DefaultCaptionWidth", typeof(double), typeof(DataPropertyEditor), new PropertyMetadata(100d));
        /// <summary>
        /// Identifies the <see cref="BindingBrowser"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty BindingBrowserProperty = DependencyProperty.Register("BindingBrowser", typeof(IBindingBrowser), typeof(DataPropertyEditor), null);
        /// <summary>
        /// Identifies the <see cref="UseCategories"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty UseCategoriesProperty = DependencyProperty.Register("UseCategories", typeof(bool), typeof(DataPropertyEditor), new PropertyMetadata(true));
        /// <summary>
        /// Identifies the EditorStylePrefix dependency property.
        /// </summary>
        public static readonly DependencyProperty EditorStylePrefixProperty = DependencyProperty.Register("EditorStylePrefix", typeof(string), typeof(DataPropertyEditor), new PropertyMetadata(null));
        /// <summary>
        /// Identifies the <see cref="DefaultCategory"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DefaultCategoryProperty = DependencyProperty.Register("DefaultCategory", typeof(EditablePropertyCategory), typeof(DataPropertyEditor), new PropertyMetadata(new EditablePropertyCategory()));

        internal static readonly WrapPanel Panel = null;
        /// <summary>
        /// Maps each loaded property name to its editor. Load fills it with Add, so two browsable
        /// properties with the same name in one load throw ArgumentException. GetEditor,
        /// FocusEditor, UpdateProperty and the enable and disable methods read it, and Reset
        /// empties it.
        /// </summary>
        private readonly Dictionary<string, PropertyEditorControl> _editorByPropertyNameCache;
        /// <summary>
        /// Maps a property name to the editors whose properties list that name as a dependency, so
        /// UpdateDependentEditors can re-read those editors from the loaded objects.
        /// </summary>
        private readonly Dictionary<string, List<PropertyEditorControl>> _dependentEditorsByPropertyNameCache;
        /// <summary>
        /// Caches the resolved group style per category name, including a null result, so a missing
        /// style is searched for only once until ClearCaches runs.
        /// </summary>
        private readonly Dictionary<string, Style> _categoryStyleCache;
        /// <summary>
        /// Caches the resolved editor style per EditorAttribute, with keys compared by the
        /// attribute's own Equals and GetHashCode; Reset leaves it intact and only ClearCaches
        /// empties it.
        /// </summary>
        private readonly Dictionary<EditorAttribute, Style> _editorStyleCache;
        /// <summary>
        /// Caches styles by editor runtime type for editors without an EditorAttribute; neither
        /// Reset nor ClearCaches empties it, so a style found for a type is kept for the life of
        /// the control.
        /// </summary>
        private readonly Dictionary<Type, Style> _styleByTypeCache;
        /// <summary>
        /// Maps a grid cell (column, row, column span and category) to the element that occupies
        /// it: first the lone editor, then the horizontal StackPanel that replaces it once a second
        /// editor targets the same cell.
        /// </summary>
        private readonly Dictionary<EditorPositionKey, FrameworkElement> _usedPositions;
        /// <summary>
        /// Maps a category name to the group panel created for it during the current load, so all
        /// properties of one category share one panel.
        /// </summary>
        private readonly Dictionary<string, PropertyGroupPanel> _propertyGroupByNameCache;
        /// <summary>
        /// Objects of the current load; every value read, write and affected-object query runs over
        /// this array.
        /// </summary>
        private object[] _loadedObjects;
        /// <summary>
        /// Editor last moved to the "Focused" visual state; FocusEditor moves it to "Unfocused"
        /// before focusing another.
        /// </summary>
        private PropertyEditorControl _currentFocusedEditor;
        /// <summary>
        /// Editor between its BeginEdit and EndEdit; DisableInactiveEditors skips it, and it is
        /// null when no edit is running.
        /// </summary>
        private PropertyEditorControl _currentEditingEditor;

        /// <summary>
        /// Initializes a new instance of <see cref="DataPropertyEditor"/> class.
        /// </summary>
        public DataPropertyEditor()
        {
            // The control's default template is looked up under its own type.
            DefaultStyleKey = typeof(DataPropertyEditor);
            UseCategories = true;

            // The caches are readonly and created once here; all later code clears them rather
            // than replacing them.
            _editorByPropertyNameCache = new Dictionary<string, PropertyEditorControl>();
            _dependentEditorsByPropertyNameCache = new Dictionary<string, List<PropertyEditorControl>>();
            _propertyGroupByNameCache = new Dictionary<string, PropertyGroupPanel>();
            _categoryStyleCache = new Dictionary<string, Style>();
            _editorStyleCache = new Dictionary<EditorAttribute, Style>();
            _styleByTypeCache = new Dictionary<Type, Style>();
            _usedPositions = new Dictionary<EditorPositionKey, FrameworkElement>();

            // The Items getter creates a collection when the value is null, so the first check
            // always finds one. EmbeddedItems starts null because its dependency property is
            // registered without a default value.
            if (Items == null)
                Items = new ObservableCollection<FrameworkElement>();
            if (EmbeddedItems == null)
                EmbeddedItems = new ObservableCollection<FrameworkElement>();

            // Only the collection present now gets this handler; a collection assigned later
            // through the Items setter is not observed.
            Items.CollectionChanged += ItemsCollectionChanged;

            // Passed unchanged to MetadataService.GetConfiguredProperties on every load, so it
            // selects which configured properties come back.
            PropertyEditorKey = "";
            // Each control gets its own MetadataService; OnVisualControlPropertyChanged reaches it
            // through the editor's PropertyEditor when it converts edited values.
            MetadataService = new MetadataService();
        }

        #region Properties

        /// <summary>
        /// Gets or sets the style prefix for the property editors in this control.
        /// </summary>
        public string EditorStylePrefix
        {
            get { return (string)GetValue(EditorStylePrefixProperty); }
            set { SetValue(EditorStylePrefixProperty, value); }
        }

        /// <summary>
        /// Gets or sets the service object used for conversion.
        /// </summary>
        public MetadataService MetadataService { get; set; }

        /// <summary>
        /// Gets or sets a value indicated whether the control should categorize the properties.
        /// </summary>
        public bool UseCategories
        {
            get { return (bool)GetValue(UseCategoriesProperty); }
            set { SetValue(UseCategoriesProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default category that should be used for the properties that do not specify one.
        /// </summary>
        public EditablePropertyCategory DefaultCategory
        {
            get { return (EditablePropertyCategory)GetValue(DefaultCategoryProperty); }
            set { SetValue(DefaultCategoryProperty, value); }
        }

        /// <summary>
        /// Gets the custom items user by the control.
        /// </summary>
        public ObservableCollection<FrameworkElement> Items
        {
            get
            {
                // Creates and stores a collection on first read when none is set, so callers never
                // receive null from this getter.
                if (GetValue(ItemsProperty) == null)
                    SetValue(ItemsProperty, new ObservableCollection<FrameworkElement>());
                return (ObservableCollection<FrameworkElement>)GetValue(ItemsProperty);
            }
            set { SetValue(ItemsProperty, value); }
        }

        /// <summary>
        /// Gets the custom panel items created by the property editor. 
        /// </summary>
        public ObservableCollection<FrameworkElement> EmbeddedItems
        {
            get { return (ObservableCollection<FrameworkElement>)GetValue(EmbeddedItemsProperty); }
            set { SetValue(EmbeddedItemsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name of the object that is being edited.
        /// </summary>
        public string SelectedObjectName
        {
            get { return (string)GetValue(SelectedObjectNameProperty); }
            set { SetValue(SelectedObjectNameProperty, value); }
        }

        /// <summary>
        /// Gets or set the items template of the categories created by the property editor.
        /// </summary>
        public ItemsPanelTemplate PropertiesPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(PropertiesPanelTemplateProperty); }
            set { SetValue(PropertiesPanelTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the binding browser that is used for properties that use "Binded" editor.
        /// </summary>
        public IBindingBrowser BindingBrowser
        {
            get { return (IBindingBrowser)GetValue(BindingBrowserProperty); }
            set { SetValue(BindingBrowserProperty, value); }
        }

        /// <summary>
        /// Gets or sets the panel template of the default category created by this control.
        /// </summary>
        public ItemsPanelTemplate DefaultGroupPropertiesPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(DefaultGroupPropertiesPanelTemplateProperty); }
            set { SetValue(DefaultGroupPropertiesPanelTemplateProperty, value); }
        }

        /// <summary>
        /// Gets or sets the default width of the caption.
        /// </summary>
        public double DefaultCaptionWidth
        {
            get { return (double)GetValue(DefaultCaptionWidthProperty); }
            set { SetValue(DefaultCaptionWidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property editor key associated with this instance.
        /// </summary>
        /// <remarks>
        /// Only <see cref="EditablePropertyAttribute"/> that have the same editor key will be loaded into the control.
        /// </remarks>
        public string PropertyEditorKey { get; set; }

        /// <summary>
        /// Gets or sets a value indicated whether the control is currently loading.
        /// </summary>
        protected bool Initializing { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Clears the internal caches used by this control.
        /// </summary>
        public void ClearCaches()
        {
            // Editors stay in Items and in their groups, but GetEditor no longer finds them. The
            // by-type style cache and the used grid positions are not cleared here.
            _propertyGroupByNameCache.Clear();
            _editorByPropertyNameCache.Clear();
            _dependentEditorsByPropertyNameCache.Clear();
            _categoryStyleCache.Clear();
            _editorStyleCache.Clear();
        }

        /// <summary>
        /// Determines whether this instance has editors.
        /// </summary>
        /// <returns></returns>
        public bool HasEditors()
        {
            // True once the last load registered at least one editor, and false again after Reset
            // or ClearCaches.
            return _editorByPropertyNameCache.Keys.Any();
        }

        /// <summary>
        /// Loads the specified object.
        /// </summary>
        /// <param name="obj">The object.</param>
        public void LoadObject(object obj)
        {
            // Single-object path: no merging happens, so editors bind straight to the configured
            // properties. A null result only resets the control.
            var properties = MetadataService.GetConfiguredProperties(obj, PropertyEditorKey);
            Load(properties, new[] { obj });
        }

        /// <summary>
        /// Loads the specified objects.
        /// </summary>
        /// <param name="objects">The objects.</param>
        /// <param name="onlyCommonProperties">Whether to only load common properties.</param>
        public void LoadObjects(IEnumerable objects, bool onlyCommonProperties)
        {
            // GetProperties also reports the merge list and the merge count, which this method
            // does not use. The materialised array objs is what Load stores as _loadedObjects.
            var key = PropertyEditorKey;
            List<MultipleEditableProperty> properties;
            int numberOfMerges;
            object[] objs;
            var props = GetProperties(objects, key, onlyCommonProperties, out properties, out numberOfMerges, out objs);
            Load(props, objs);
        }

        /// <summary>
        /// Gets the common properties between the specified objects.
        /// </summary>
        /// <param name="objects">The objects.</param>
        public IEnumerable<IEditableProperty> GetCommonProperties(IEnumerable objects)
        {
            // Same computation as LoadObjects with onlyCommonProperties true, but nothing is
            // loaded. When only one object yields properties, its own list comes back unwrapped.
            var key = PropertyEditorKey;
            List<MultipleEditableProperty> properties;
            int numberOfMerges;
            object[] objs;
            return GetProperties(objects, key, true, out properties, out numberOfMerges, out objs);
        }

        /// <summary>
        /// Determines whether the given control has a default value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>
        /// A value indicating whether this control holds a default value.
        /// </returns>
        public bool GetDefaultValue(PropertyEditorControl control, out object defaultValue)
        {
            // Plain properties always report that a default exists, even when DefaultValue is
            // null. For merged properties the answer is HasDefaultValue, which Merge clears when
            // objects disagree.
            var property = control.Property;
            var multipleProperty = property as MultipleEditableProperty;
            if (multipleProperty == null)
            {
                defaultValue = property.DefaultValue;
                return true;
            }
            // defaultValue is filled either way; callers such as UpdateDefaultVisualState decide
            // by the return value.
            defaultValue = property.DefaultValue;
            return multipleProperty.HasDefaultValue;
        }

        /// <summary>
        /// Configures the specified group.
        /// </summary>
        /// <param name="groupName">The group name.</param>
        /// <param name="groupStyle">The group style.</param>
        /// <param name="propertiesPanelTemplate">The group panel template.</param>
        public void ConfigureGroup(string groupName, Style groupStyle, ItemsPanelTemplate propertiesPanelTemplate)
        {
            // Only groups created during the current load can be configured; an unknown name is
            // ignored. Reset discards all groups, so this has to run after loading.
            var group = GetGroup(groupName);
            if (group != null)
            {
                group.Style = groupStyle;
                // The style is assigned even when groupStyle is null, which replaces a style set
                // by CreateGroup.
                group.PropertiesPanelTemplate = propertiesPanelTemplate;
            }
        }

        /// <summary>
        /// Focuses the editor displayed for the given property. 
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        public void FocusEditor(string propertyName)
        {
            // The previous editor is unfocused even when propertyName has no editor; in that case
            // _currentFocusedEditor keeps pointing at the old editor.
            if (_currentFocusedEditor != null)
                VisualStateManager.GoToState(_currentFocusedEditor, "Unfocused", true);

            var editor = GetEditor(propertyName);
            if (editor != null)
            {
                _currentFocusedEditor = editor;
                VisualStateManager.GoToState(editor, "Focused", true);
            }
        }

        /// <summary>
        /// Gets the editor for the given property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        /// The editor if exists for the given property name.
        /// </returns>
        public PropertyEditorControl GetEditor(string propertyName)
        {
            PropertyEditorControl editor;
            // Returns null for unknown names; a null propertyName makes the dictionary throw
            // ArgumentNullException.
            if (_editorByPropertyNameCache.TryGetValue(propertyName, out editor))
                return editor;
            return null;
        }

        /// <summary>
        /// Updates the specified property.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="updateAlways">If set to <c>true</c> will update the given property, 
        /// else will only be updated if there is a change compared to the value already used in the editor.</param>
        public void UpdateProperty(string propertyName, bool updateAlways)
        {
            var editor = GetEditor(propertyName);
            if (editor != null)
            {
                // Without updateAlways, ShouldUpdate re-reads the objects and writes only when
                // they disagree among themselves or differ from the editor's current Value.
                if (updateAlways || ShouldUpdate(editor))
                    SetInitialValue(editor, _loadedObjects);
            }
        }

        /// <summary>
        /// Reset this instance property editor. Clear all properties, groups and reset the layout of this control.
        /// </summary>
        public void Reset()
        {
            // we can't just clear the items since it might be the embedded panel and will cause a stackoverflow exception.
            for (int i = 0; i < Items.Count; i++)
            {
                // Each group empties its own property lists first, so embedded elements are
                // detached from their old group before Items is cleared below.
                var panel = Items[i] as PropertyGroupPanel;
                if (panel != null)
                    panel.ClearItems();
            }

            // Grid positions and groups belong to the previous load and must not capture editors
            // of the next one.
            _usedPositions.Clear();
            _propertyGroupByNameCache.Clear();

            // Every editor is notified through Deactivated before it drops out of the name cache.
            foreach (var editor in _editorByPropertyNameCache.Values)
            {
                editor.Deactivated();
            }
            _editorByPropertyNameCache.Clear();
            _dependentEditorsByPropertyNameCache.Clear();

            // Removes everything in Items, including elements a caller added directly. Only
            // EmbeddedItems are put back below.
            Items.Clear();

            // With no embedded items the control is left empty until Load adds editors.
            if (EmbeddedItems != null && EmbeddedItems.Count > 0)
            {
                // lets add the embedded panels to the items
                if (UseCategories)
                {
                    // Add the default property. The default properties can be null here 
                    // if this is a temporary editor for a selected object (used for the initial string measurement). 
                    var defaultProperties = GetGroup(DefaultCategory.Name);
                    if (defaultProperties == null)
                    {
                        // Registered under DefaultCategory.Name so that properties without a
                        // category join this same panel in Load.
                        defaultProperties = CreateGroup(DefaultCategory, DefaultGroupPropertiesPanelTemplate);
                        _propertyGroupByNameCache.Add(DefaultCategory.Name, defaultProperties);
                    }

                    // AddPropertyGroupPanel inserts the panel in CategoryIndex order instead of
                    // appending it.
                    AddPropertyGroupPanel(defaultProperties);

                    foreach (FrameworkElement element in EmbeddedItems)
                    {
                        // The Contains check keeps an embedded element from being listed twice in
                        // the default group.
                        if (!defaultProperties.Properties.Contains(element))
                            defaultProperties.Properties.Add(element);
                    }
                }
                else
                {
                    // Without categories, embedded elements go straight into Items in their
                    // collection order.
                    foreach (FrameworkElement element in EmbeddedItems)
                    {
                        Items.Add(element);
                    }
                }
            }
        }

        /// <summary>
        /// Disables the inactive editors.
        /// </summary>
        public void DisableInactiveEditors()
        {
            // Only IsEnabled changes here, never the dictionary, so enumerating the keys while
            // looking up values is allowed. With no edit running, every editor is disabled.
            foreach (var key in _editorByPropertyNameCache.Keys)
            {
                var editor = _editorByPropertyNameCache[key];
                if (editor != _currentEditingEditor)
                    editor.IsEnabled = false;
            }
        }

        /// <summary>
        /// Enables all the editors.
        /// </summary>
        public void EnableAllEditors()
        {
            // Overrides IsEnabled values that Load took from property.IsEnabled or IsEnabledFunc.
            foreach (var key in _editorByPropertyNameCache.Keys)
            {
                var editor = _editorByPropertyNameCache[key];
                editor.IsEnabled = true;                
            }
        }

        /// <summary>
        /// Updates the editors that have a dependancy to the given property name.
        /// </summary>
        /// <param name="propertyName">Name of the changed property.</param>
        /// <param name="ignoreThisProperty">The property deleader to ignore (because it is the source of the update).</param>
        protected void UpdateDependentEditors(string propertyName, IEditableProperty ignoreThisProperty)
        {
            List<PropertyEditorControl> list;
            // Re-reads the current loaded objects into each editor registered as dependent on
            // propertyName, skipping the editor whose Property is ignoreThisProperty.
            if (_dependentEditorsByPropertyNameCache.TryGetValue(propertyName, out list))
            {
                for (int j = 0; j < list.Count; j++)
                {
                    var editor = list[j];
                    if (editor.Property != ignoreThisProperty)
                        SetInitialValue(list[j], _loadedObjects);
                }
            }
        }

        /// <summary>
        /// Creates a <see cref="PropertyGroupPanel"/> for the given category name
        /// </summary>
        /// <param name="category">The property category.</param>
        /// <param name="itemsPanelTemplate">The items panel template.</param>
        /// <returns>Returns a <see cref="PropertyGroupPanel"/></returns>
        protected virtual PropertyGroupPanel CreateGroup(EditablePropertyCategory category, ItemsPanelTemplate itemsPanelTemplate)
        {
            // The caption shows the category name, and CategoryIndex decides where
            // AddPropertyGroupPanel inserts the panel.
            var panel = new PropertyGroupPanel
            {
                Caption = category.Name,
                CategoryIndex = category.Index,
            };

            // GetCategoryStyle caches per category name, so every group of that name resolves to
            // the same style.
            var style = GetCategoryStyle(category.Name);
            if (style != null)
                panel.Style = style;

            // The load template is used only when the panel's style did not already supply a
            // properties panel template.
            if (itemsPanelTemplate != null && panel.PropertiesPanelTemplate == null)
                panel.PropertiesPanelTemplate = itemsPanelTemplate;

            return panel;
        }

        /// <summary>
        /// Creates a <see cref="PropertyEditorControl"/> instance for the given editor type.
        /// </summary>
        /// <param name="editorType">Type of the editor.</param>
        /// <returns>The property editor. Allows derived classes to provide their own implementation.</returns>
        protected virtual PropertyEditorControl CreateEditorInstance(Type editorType)
        {
            // Needs a public parameterless constructor. A type that is not a PropertyEditorControl
            // yields null, and CreateEditor then falls back to the default editor for the property
            // type.
            return Activator.CreateInstance(editorType) as PropertyEditorControl;
        }

        #endregion

        #region Private Methods
        #region MultipleProperties helpers

        private IEnumerable<IEditableProperty> GetProperties(IEnumerable objects, string key, bool onlyCommonProperties, out List<MultipleEditableProperty> mergedList, out int mergeCount, out object[] objs)
        {
            IEnumerable<IEditableProperty> properties = null;
            mergedList = null;
            Dictionary<string, MultipleEditableProperty> definedProperties = null;
            mergeCount = 0;

            // we need to convert to array since some usauages (such as the main window tabs)
            // return and enumerable that modify it's internal state if you call GetEnumerator (the state
            // will be AllObjects etc...).
            objs = objects.Cast<object>().ToArray();

            // Example: A yields {X, Y}, B yields {X} and C yields null. After A, properties is A's
            // list and mergeCount is 1. At B, both of A's properties are wrapped, B's X merges
            // into the X wrapper (Count 2, while Y stays at 1), and mergeCount becomes 2. C is
            // skipped. With onlyCommonProperties, pruning removes Y and returns [X].
            foreach (var obj in objs)
            {
                var currProps = MetadataService.GetConfiguredProperties(obj, key);
                // Objects whose configured properties are null add nothing and do not count toward
                // mergeCount.
                if (currProps != null)
                {
                    if (properties == null)
                    {
                        // The first contributing object's list is used as is. If no second object
                        // contributes, no wrappers are built and pruning is skipped.
                        properties = currProps;
                    }
                    else
                    {
                        if (mergedList == null)
                        {
                            mergedList = new List<MultipleEditableProperty>();
                            definedProperties = new Dictionary<string, MultipleEditableProperty>();

                            // The first object's properties are wrapped only when a second
                            // contributing object appears, and they keep their order at the front
                            // of the merged list.
                            MergeProperties(mergedList, definedProperties, properties);
                            properties = mergedList;
                        }
                        MergeProperties(mergedList, definedProperties, currProps);
                    }
                    // Counts contributing objects; PruneMergedProperties compares each wrapper's
                    // Count against this number to find the properties that every object shares.
                    mergeCount++;
                }
            }

            if (mergedList != null)
                PruneMergedProperties(mergedList, mergeCount, onlyCommonProperties);

            return properties;
        }

        private static void MergeProperties(List<MultipleEditableProperty> properties, Dictionary<string, MultipleEditableProperty> definedProperties, IEnumerable<IEditableProperty> newProperties)
        {
            MultipleEditableProperty mp;
            foreach (var mergedProperty in newProperties)
            {
                string n = mergedProperty.Name;
                if (definedProperties.TryGetValue(n, out mp))
                {
                    mp.Merge(mergedProperty);
                }
                else
                {
                    mp = new MultipleEditableProperty(mergedProperty);
                    properties.Add(mp);
                    definedProperties.Add(mergedProperty.Name, mp);
                }
            }
        }

        private static void PruneMergedProperties(List<MultipleEditableProperty> properties, int mergeCount, bool onlyCommon)
        {
            // Walks backwards so RemoveAt does not shift entries still to be visited. Conflicting
            // (invalid) wrappers are always removed; with onlyCommon, so are wrappers missing from
            // any contributing object.
            for (int i = properties.Count - 1; i >= 0; i--)
            {
                var property = properties[i];
                if (!property.Valid || ((onlyCommon) && (property.Count != mergeCount)))
                    properties.RemoveAt(i);
            }
        }

        private static object GetObjectsValueInEditor(PropertyEditorControl editorControl, object[] objs, out bool equalValues)
        {
            // The first object's value becomes the candidate. PrepareValuesForMultipleEdit
            // compares every later value with it, may adjust it through ref, and returns false on
            // a mismatch, which yields null with equalValues false. An empty array yields null
            // with equalValues true.
            bool firstTime = true;
            object returnVal = null;

            for (int i = 0; i < objs.Length; i++)
            {
                var obj = objs[i];
                if (firstTime)
                {
                    returnVal = editorControl.Property.GetValue(obj);
                    firstTime = false;
                }
                else if (!editorControl.PrepareValuesForMultipleEdit(editorControl.Property.GetValue(obj), ref returnVal))
                {
                    equalValues = false;
                    return null;
                }
            }
            equalValues = true;
            return returnVal;
        }
        #endregion

        private FrameworkElement LoadEditorPosition(PropertyEditorControl editor, IEditableProperty property, out FrameworkElement oldVisual)
        {
            oldVisual = null;
            if (property.Position == null)
                return editor;

            FrameworkElement returnContainer;

            var posKey = new EditorPositionKey(property);
            FrameworkElement element;
            if (!_usedPositions.TryGetValue(posKey, out element))
            {
                Grid.SetColumn(editor, property.Position.Column);
                Grid.SetRow(editor, property.Position.Row);
                // Spans are set only above 1, since 1 is the Grid default.
                if (property.Position.ColumnSpan > 1)
                    Grid.SetColumnSpan(editor, property.Position.ColumnSpan);
                if (property.Position.RowSpan > 1)
                    Grid.SetRowSpan(editor, property.Position.RowSpan);

                _usedPositions.Add(posKey, editor);
                returnContainer = editor;
            }
            else
            {
                // A PropertyEditorControl here means the cell so far holds a single editor, which
                // must now share a StackPanel with the new one.
                var element2 = element as PropertyEditorControl;
                if (element2 != null)
                {
                    // We should add the child elements to the wrap panel
                    var wrapPanel = new StackPanel { Orientation = Orientation.Horizontal };
                    // The first editor moves into the StackPanel; the caller removes it from its
                    // former collection through oldVisual.
                    wrapPanel.Children.Add(element2);
                    wrapPanel.Children.Add(editor);

                    // Only column and row are set on the StackPanel; any spans set earlier stay on
                    // the first editor inside it.
                    Grid.SetColumn(wrapPanel, property.Position.Column);
                    Grid.SetRow(wrapPanel, property.Position.Row);

                    _usedPositions[posKey] = wrapPanel;
                    oldVisual = element2;
                    returnContainer = wrapPanel;
                }
                else
                {
                    ((StackPanel)element).Children.Add(editor);
                    returnContainer = null;
                }
            }

            // Alignment goes onto the editor itself in all three cases, not onto a wrapping
            // StackPanel.
            if (property.Position.HorizontalAlignment != null)
                editor.HorizontalAlignment = property.Position.HorizontalAlignment.Value;
            if (property.Position.VerticalAlignment != null)
                editor.VerticalAlignment = property.Position.VerticalAlignment.Value;

            return returnContainer;
        }

        private void OnEditorEndEdit(object sender, EventArgs e)
        {
            // Raises EditorEndEdit first and only then clears _currentEditingEditor, so handlers
            // still see this editor as the active one.
            var editor = (PropertyEditorControl)sender;
            var affectedObjects = GetAffectedObjects(editor.Property);

            // The event starts with an empty delegate, so Invoke needs no null check. EmptyEdit
            // uses static Equals, which treats two nulls as equal.
            EditorEndEdit.Invoke(editor, new EditingEventArgs
            {
                Property = editor.Property,
                AffectedObjects = affectedObjects,
                EmptyEdit = Equals(editor.Value, editor.OriginalValue),
                Editor = editor
            });

            _currentEditingEditor = null;
        }

        private void OnEditorBeginEdit(object sender, EventArgs e)
        {
            var editor = (PropertyEditorControl)sender;
            // Set before the event is raised, so a handler that calls DisableInactiveEditors
            // leaves this editor enabled.
            _currentEditingEditor = editor;
            var affectedObjects = GetAffectedObjects(editor.Property);

            EditorBeginEdit.Invoke(editor, new EditingEventArgs
            {
                Property = editor.Property,
                AffectedObjects = affectedObjects,
                Editor = editor
            });
        }

        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions are handled: editors placed in Items get the change and focus
            // handlers, and removed items are not unsubscribed.
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    var editor = newItem as PropertyEditorControl;
                    if (editor != null)
                        InitializeEditor(editor);
                }
            }
        }

        private void InitializeEditor(PropertyEditorControl editor)
        {
            // Removing before adding leaves exactly one subscription, even when both Load and
            // ItemsCollectionChanged initialise the same editor.
            editor.PropertyChanged -= OnVisualControlPropertyChanged;
            editor.GotFocus -= OnEditorGotFocus;
            editor.PropertyChanged += OnVisualControlPropertyChanged;
            editor.GotFocus += OnEditorGotFocus;
        }

        private void OnEditorGotFocus(object sender, RoutedEventArgs e)
        {
            // Forwards the routed focus event unchanged, with the editor as sender.
            PropertyEditorControlFocused.Invoke(sender, e);
        }

        private void Load(IEnumerable<IEditableProperty> properties, object[] objs)
        {
            // The previous editors and groups are always discarded. When properties is null the
            // control is only reset, and ObjectsLoaded is not raised.
            Reset();

            if (properties == null)
                return;

            _loadedObjects = objs;
            PropertyEditorControl editor;
            FrameworkElement oldVisual, container;
            ObservableCollection<FrameworkElement> attr;
            EditablePropertyCategory category;
            PropertyGroupPanel group;
            List<PropertyEditorControl> list;

            foreach (var property in properties)
            {
                // A merged property is non-browsable when its objects disagree about browsability,
                // so conflicting properties get no editor.
                if (!property.IsBrowsable)
                    continue;
                editor = CreateEditor(property);

                // we have to do this since for now we might created multiple editors for the same property (check the multiple selection)
                // so we need to detach the events for each one
                editor.BeginEdit -= OnEditorBeginEdit;
                editor.EndEdit -= OnEditorEndEdit;
                editor.PropertyChanged -= OnVisualControlPropertyChanged;
                editor.GotFocus -= OnEditorGotFocus;

                // Resolves and assigns the style before the caption and other local values are
                // set.
                LoadEditorStyle(property.Editor, editor);
                // Falls back to the property name when Caption is null or empty.
                editor.Caption = string.IsNullOrEmpty(property.Caption) ? property.Name : property.Caption;
                editor.BindingBrowser = BindingBrowser;
                editor.PropertyEditor = this;

                // A null container means the editor joined a StackPanel that is already in a
                // collection, so nothing is added below.
                container = LoadEditorPosition(editor, property, out oldVisual);
                // A property with a custom container gets a fully wired editor that is never added
                // to Items or to any group here.
                if (container != null && !(property.HasCustomContainer))
                {
                    // The category is assigned inside the condition. GetCategory returns null only
                    // when DefaultCategory itself is null, and then the editor goes into Items.
                    if (UseCategories && (category = GetCategory(property)) != null)
                    {
                        group = GetGroup(category.Name);
                        if (group == null)
                        {
                            group = CreateGroup(category, DefaultGroupPropertiesPanelTemplate);
                            // New groups are cached and inserted at once, so later properties of
                            // the same category reuse this panel.
                            _propertyGroupByNameCache.Add(category.Name, group);
                            AddPropertyGroupPanel(group);
                        }
                        // Secondary properties go into the group's separate secondary list.
                        attr = property.IsSecondary ? group.SecondaryLevelProperties : group.Properties;
                    }
                    else
                        attr = Items;

                    // The lone editor that was replaced by a StackPanel is removed first; Contains
                    // then keeps the container from being added twice.
                    if (oldVisual != null)
                        attr.Remove(oldVisual);
                    if (!attr.Contains(container))
                        attr.Add(container);
                }

                // Runs even when adding to Items already triggered it; the
                // unsubscribe-then-subscribe pattern keeps one handler each.
                InitializeEditor(editor);
                if (!string.IsNullOrEmpty(property.Description))
                    editor.HelpText = property.Description;

                // An explicit IsEnabled wins over IsEnabledFunc. The function runs once, here,
                // against the loaded objects and is not re-evaluated later.
                if (property.IsEnabled != null)
                    editor.IsEnabled = property.IsEnabled.Value;
                else if (property.IsEnabledFunc != null)
                    editor.IsEnabled = property.IsEnabledFunc(_loadedObjects);

                editor.BeginEdit += OnEditorBeginEdit;
                editor.EndEdit += OnEditorEndEdit;
                // The editor is already placed before this Add, so a duplicate name throws after
                // the second editor has been inserted into the layout.
                _editorByPropertyNameCache.Add(property.Name, editor);

                // Handle dependant properties
                if (property.PropertyDependendcies != null)
                {
                    // Example: if property A lists B, A's editor is filed under key "B", and a
                    // change to B can then refresh A.
                    foreach (var dependant in property.PropertyDependendcies)
                    {
                        if (!_dependentEditorsByPropertyNameCache.TryGetValue(dependant, out list))
                        {
                            list = new List<PropertyEditorControl>();
                            _dependentEditorsByPropertyNameCache.Add(dependant, list);
                        }
                        list.Add(editor);
                    }
                }

                // The template is applied before the value is set, and Activated runs only after
                // the editor holds its initial value.
                editor.ApplyTemplate();
                SetInitialValue(editor, _loadedObjects);
                editor.Activated();
            }

            // Raised with this control as sender and null event arguments.
            ObjectsLoaded.Invoke(this, null);
        }

        private void AddPropertyGroupPanel(PropertyGroupPanel propertyGroup)
        {
            // we should add the group in the right place
            var index = Items.Count;
            for (int i = 0; i < Items.Count; i++)
            {
                var panel = Items[i] as PropertyGroupPanel;
                if (panel != null && (panel.CategoryIndex >= propertyGroup.CategoryIndex))
                {
                    index = i;
                    break;
                }
            }

            Items.Insert(index, propertyGroup);
        }

        /// <summary>
        /// Gets the property category.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        private EditablePropertyCategory GetCategory(IEditableProperty property)
        {
            // Properties without a category fall into DefaultCategory.
            return property.Category ?? DefaultCategory;
        }

        private PropertyEditorControl CreateEditor(IEditableProperty property)
        {
            // CreateEditorFunc takes priority over EditorType. When neither yields an editor,
            // EditControlsService supplies the default editor for the property type. Only editors
            // built from the attribute receive DefaultCaptionWidth.
            PropertyEditorControl editor = null;

            var editorAttribute = property.Editor;
            if (editorAttribute != null)
            {
                if (editorAttribute.CreateEditorFunc != null)
                {
                    editor = editorAttribute.CreateEditorFunc();
                }
                else if (editorAttribute.EditorType != null)
                {
                    editor = CreateEditorInstance(editorAttribute.EditorType);
                }
            }

            if (editor == null)
                editor = EditControlsService.GetDefaultEditor(property.PropertyType);
            else
                editor.CaptionWidth = DefaultCaptionWidth;

            editor.Property = property;
            return editor;
        }

        private Style GetCategoryStyle(string category)
        {
            Style style;
            // Example with prefix "Dark" and category "Layout": GetStyle("DarkLayout") tries
            // "DarkDarkLayout", then "DarkLayout". Next, GetStyle("Layout") tries "DarkLayout",
            // then "Layout". The PropertyGroupPanel type style is the last fallback, and a null
            // result is cached as well.
            if (!_categoryStyleCache.TryGetValue(category, out style))
            {
                var categoryStyle = GetStyle(string.IsNullOrEmpty(EditorStylePrefix)
                    ? category : (EditorStylePrefix + category)) ?? GetStyle(category);

                var groupStyle = GetStyle(typeof(PropertyGroupPanel));

                // Equivalent to categoryStyle ?? groupStyle; style stays null when both are
                // missing.
                if (categoryStyle != null || groupStyle != null)
                    style = categoryStyle ?? groupStyle;

                _categoryStyleCache.Add(category, style);
            }
            return style;
        }

        private void LoadEditorStyle(EditorAttribute editorAttribute, PropertyEditorControl editor)
        {
            Style style;
            // With an attribute, the order is the explicit Style, then StyleName, then the
            // editor's default style key. The result is cached per attribute, so later editors
            // with an equal attribute reuse it even when their own default style key would differ.
            if (editorAttribute != null)
            {
                if (!_editorStyleCache.TryGetValue(editorAttribute, out style))
                {
                    if (editorAttribute.Style != null)
                        style = editorAttribute.Style;
                    else if (editorAttribute.StyleName != null)
                        style = GetStyle(editorAttribute.StyleName);
                    else
                        style = GetStyle(editor.GetDefaultStyleKey());

                    _editorStyleCache.Add(editorAttribute, style);
                }
            }
            else
            {
                // Without an attribute the cache is keyed by editor type; TryGetValue leaves style
                // null on a miss, so the default style key is tried before the type.
                var type = editor.GetType();
                if(!_styleByTypeCache.TryGetValue(type, out style))
                {
                    var key = editor.GetDefaultStyleKey();
                    if (style == null) style = GetStyle(key);
                    if (style == null) style = GetStyle(type);
                    _styleByTypeCache.Add(type, style);
                }
                
            }
            // Assigned even when null, which replaces any style an editor from CreateEditorFunc
            // already carried.
            editor.Style = style;
        }

        private Style GetStyle(object key)
        {
            Style result = null;
            // With a prefix, string keys are tried as prefix plus key and Type keys as prefix plus
            // type name; other key kinds skip the prefix. The unprefixed key is always the
            // fallback.
            var style = EditorStylePrefix;
            if (!string.IsNullOrEmpty(style))
            {
                if (key is string)
                {
                    result = GetStyleForKey(style + (string)key);
                }
                else
                {
                    var type = key as Type;
                    if (type != null)
                        result = GetStyleForKey(style + type.Name);
                }
            }
            return result ?? GetStyleForKey(key);
        }

        private Style GetStyleForKey(object key)
        {
            // The control's own resources and those of its visual ancestors come first, then the
            // application resources.
            return GetStyleForKey(key, this) ?? GetStyleForKey(key, Application.Current.Resources);
        }

        private Style GetStyleForKey(object key, FrameworkElement element)
        {
            // Walks up the visual tree so the nearest resources win. A control not yet in a visual
            // tree checks only its own resources.
            Style foundStyle = GetStyleForKey(key, element.Resources);
            if (foundStyle != null)
                return foundStyle;

            var parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
            if (parent != null)
                return GetStyleForKey(key, parent);

            return null;
        }

        private Style GetStyleForKey(object key, ResourceDictionary resources)
        {
            // The indexer returns null for a missing key. Merged dictionaries are searched last to
            // first, each recursively, so a later-merged dictionary takes precedence.
            var style = resources[key] as Style;
            if (style != null)
                return style;

            var newResources = resources.MergedDictionaries;
            for (int index = newResources.Count - 1; index >= 0; index--)
            {
                style = GetStyleForKey(key, newResources[index]);
                if (style != null)
                    return style;
            }
            return null;
        }

        private bool ShouldUpdate(PropertyEditorControl editor)
        {
            // True when the loaded objects disagree among themselves, or when their shared value
            // differs from the editor's Value according to the editor's EqualValues.
            bool equalValues;
            var objVal = GetObjectsValueInEditor(editor, _loadedObjects, out equalValues);
            return (!equalValues || (!editor.EqualValues(objVal, editor.Value)));
        }

        private void SetInitialValue(PropertyEditorControl editor, object[] objs)
        {
            // Initializing is raised while Value is assigned and lowered at the end.
            editor.Initializing = true;
            editor.ApplyTemplate();
            if (objs.Length == 0)
                return;

            // The editor receives its own list of the source objects.
            editor.ValueSources = new List<object>(objs);
            bool equalValues;
            editor.Value = GetObjectsValueInEditor(editor, objs, out equalValues);
            // Made visible first, so an editor collapsed on an earlier update reappears once the
            // objects agree again.
            editor.Visibility = Visibility.Visible;

            // All objects agree: the shared value is shown and the default state is updated. They
            // disagree: the editor is either cleared and marked ValueSetForSome, or collapsed when
            // it does not show differing values.
            if (equalValues)
            {
                VisualStateManager.GoToState(editor, "ValueSetForAll", true);
                UpdateDefaultVisualState(editor, editor.Value);
            }
            else if (editor.ShowOnDifferentValues)
            {
                editor.Value = null;
                VisualStateManager.GoToState(editor, "ValueSetForSome", true);
            }
            else
            {
                editor.Visibility = Visibility.Collapsed;
            }

            editor.Initializing = false;
        }

        private PropertyGroupPanel GetGroup(string category)
        {
            PropertyGroupPanel group;
            if (_propertyGroupByNameCache.TryGetValue(category, out group))
                return group;
            return null;
        }

        private IEnumerable<object> GetAffectedObjects(IEditableProperty property)
        {
            // Before any load, no objects are affected.
            if (_loadedObjects == null)
                return Enumerable.Empty<object>();
            // Deferred query: IsDefinedFor runs only when the result is enumerated; for a merged
            // property, an object counts when any underlying property is defined for it.
            return _loadedObjects.Where(property.IsDefinedFor);
        }

        #endregion

        #region Events

        private void OnVisualControlPropertyChanged(object sender, PropertyChangeEventArgs args)
        {
            var visualControl = (PropertyEditorControl)sender;
            // AffectedObjects is set first, so PropertyChanging handlers already see which objects
            // will change.
            args.AffectedObjects = GetAffectedObjects(visualControl.Property);

            PropertyChanging.Invoke(visualControl, args);

            if (_loadedObjects != null)
            {
                // Snapshot taken before writing; if conversion, validation or any write throws,
                // the catch block puts these values back.
                var previousValues = GetCurrentValues(visualControl);
                try
                {
                    // Uses the MetadataService of the editor's PropertyEditor, which Load sets to
                    // this control.
                    SetValues(visualControl, args.NewValue, visualControl.PropertyEditor.MetadataService);
                    VisualStateManager.GoToState(visualControl, "WithoutError", true);
                    VisualStateManager.GoToState(visualControl, "ValueSetForAll", true);
                }
                catch (Exception ex)
                {
                    VisualStateManager.GoToState(visualControl, "WithError", true);
                    // The exception message becomes the editor's error text; the WithError state
                    // lasts until a later successful change moves it to WithoutError.
                    visualControl.ErrorText = ex.Message;
                    RestoreValues(visualControl, previousValues);
                }
            }

            // Raised after both success and failure, always after the write attempt.
            PropertyChanged.Invoke(visualControl, args);
        }

        private void SetValues(PropertyEditorControl control, object pValue, MetadataService metadataService)
        {
            // Converts, then validates against all loaded objects; if validation throws, nothing
            // has been written yet. If a write throws part way through, earlier objects are
            // already changed and the caller restores them.
            var value = control.Property.ConvertFrom(pValue, metadataService);
            control.Property.Validate(value, _loadedObjects);
            UpdateDefaultVisualState(control, value);
            foreach (var obj in _loadedObjects)
                control.SetPropertyValue(obj, value);
        }

        private void UpdateDefaultVisualState(PropertyEditorControl control, object value)
        {
            object defaultValue;
            // IsDefault is chosen when no default is known or the value equals it, with two nulls
            // counting as equal. Example: a boxed int 0 against a default of 0 gives IsDefault,
            // but a long 0 against an int default gives IsNotDefault because Equals compares types
            // too.
            var hasDefaultValue = GetDefaultValue(control, out defaultValue);
            if (!hasDefaultValue || ((value == null && defaultValue == null) ||
                (value != null && value.Equals(defaultValue))))
            {
                VisualStateManager.GoToState(control, "IsDefault", true);
            }
            else
            {
                VisualStateManager.GoToState(control, "IsNotDefault", true);
            }
        }

        private void RestoreValues(PropertyEditorControl control, Dictionary<object, object> values)
        {
            // A merged property writes each value through the underlying property defined for that
            // object. Otherwise only objects found in the snapshot are written.
            var property = control.Property;
            var multiple = property as MultipleEditableProperty;
            if (multiple != null)
            {
                multiple.SetValues(_loadedObjects, values);
                return;
            }

            object val;
            foreach (var obj in _loadedObjects)
            {
                if (values.TryGetValue(obj, out val))
                    control.SetPropertyValue(obj, val);
            }
        }

        private Dictionary<object, object> GetCurrentValues(PropertyEditorControl control)
        {
            // Keyed by object, so two loaded entries that are the same instance, or that compare
            // equal, make Add throw.
            var values = new Dictionary<object, object>();
            var property = control.Property;
            var multiple = property as MultipleEditableProperty;
            if (multiple != null)
            {
                // A merged property reads each object through its own defining property and leaves
                // out objects none of them covers.
                multiple.GetValues(_loadedObjects, values);
                return values;
            }

            foreach (var obj in _loadedObjects)
            {
                var val = control.Property.GetValue(obj);
                values.Add(obj, val);
            }
            return values;
        }
        #endregion

        #region Event definitions
        /// <summary>
        /// Raised when objects are loaded into this control.
        /// </summary>
        public event EventHandler ObjectsLoaded = delegate { };
        /// <summary>
        /// Raised when a property is about to change, before the new value is applied.
        /// </summary>
        public event EventHandler<PropertyChangeEventArgs> PropertyChanging = delegate { };
        /// <summary>
        /// Raised when properties changed.
        /// </summary>
        public event EventHandler<PropertyChangeEventArgs> PropertyChanged = delegate { };
        /// <summary>
        /// Raised when a <see cref="PropertyEditorControl"/> gets focus.
        /// </summary>
        public event EventHandler PropertyEditorControlFocused = delegate { };
        /// <summary>
        /// Raised when an editor begins edit.
        /// </summary>
        public event EventHandler<EditingEventArgs> EditorBeginEdit = delegate { };
        /// <summary>
        /// Raised when an editor ends edit.
        /// </summary>
        public event EventHandler<EditingEventArgs> EditorEndEdit = delegate { };
        #endregion

        #region EditorPositionKey
        /// <summary>
        /// Identifies a grid cell by the property's Column, Row, ColumnSpan and Category. RowSpan,
        /// alignments and the property itself take no part, so two properties with those four equal
        /// share one cell.
        /// </summary>
        private struct EditorPositionKey
        {
            private readonly IEditableProperty _property;

            public EditorPositionKey(IEditableProperty property)
                : this()
            {
                _property = property;
            }
            private GridPosition Position
            {
                get { return _property.Position; }
            }
            private EditablePropertyCategory Category
            {
                get { return _property.Category; }
            }

            /// <summary>
            /// Reads Position from both keys, so both must wrap properties with a non-null
            /// Position; LoadEditorPosition only builds keys after that check.
            /// </summary>
            public static bool operator ==(EditorPositionKey x, EditorPositionKey y)
            {
                return x.Position.Column == y.Position.Column &&
                        x.Position.Row == y.Position.Row &&
                        x.Position.ColumnSpan == y.Position.ColumnSpan &&
                        x.Category == y.Category;
            }

            public static bool operator !=(EditorPositionKey value1, EditorPositionKey value2)
            {
                return !(value1 == value2);
            }

            public override bool Equals(object obj)
            {
                // Equality delegates to == after a type check, so a boxed key of another type
                // never matches.
                return obj is EditorPositionKey && ((EditorPositionKey)obj) == this;
            }

            public override int GetHashCode()
            {
                // Combines only the values that == compares, with a fixed hash for a null
                // category. Example: column 1, row 2, span 1 and category hash 8 give (31 ^ 2) | 1
                // | 8 = 29.
                int categoryHashCode = (Category == null) ? String.Empty.GetHashCode() : Category.GetHashCode();
                return Position.Column * 31 ^ Position.Row | Position.ColumnSpan | categoryHashCode;
            }
        }
        #endregion

        #region MultipleEditableProperty object

        /// <summary>
        /// Stands for one same-named property across several objects. Metadata comes from the first
        /// property; Merge either adds a compatible property or empties the list to mark a
        /// conflict. Each value read or write goes to the underlying property whose IsDefinedFor
        /// accepts the object.
        /// </summary>
        private class MultipleEditableProperty : IEditableProperty
        {
            private readonly string _name;
            private readonly Type _propertyType;
            private readonly EditorAttribute _editor;
            private readonly bool _isSecondary;
            private readonly string _caption;
            private readonly bool _hasCustomContainer;
            private readonly GridPosition _position;
            /// <summary>
            /// Underlying properties in merge order; emptied when a merged property conflicts,
            /// which makes Valid false.
            /// </summary>
            private readonly List<IEditableProperty> _properties;

            private bool _isBrowsable;
            private bool _hasDefaultValue;
            private object _defaultValue;
            private EditablePropertyCategory _category;
            private string _description;
            private bool? _isEnabled;
            private Func<IEnumerable<object>, bool> _isEnabledFunc;

            public MultipleEditableProperty(IEditableProperty property)
            {
                _name = property.Name;
                _propertyType = property.PropertyType;
                // A default counts as known until Merge meets a property whose default differs.
                _hasDefaultValue = true;
                _defaultValue = property.DefaultValue;
                _isBrowsable = property.IsBrowsable;
                _category = property.Category;
                _description = property.Description;
                _editor = property.Editor;
                _isEnabled = property.IsEnabled;
                _isEnabledFunc = property.IsEnabledFunc;

                _isSecondary = property.IsSecondary;
                _caption = property.Caption;
                _position = property.Position;
                _hasCustomContainer = property.HasCustomContainer;

                _properties = new List<IEditableProperty> { property };
            }

            public bool Valid
            {
                get { return _properties.Count > 0; }
            }
            public int Count
            {
                get { return _properties.Count; }
            }

            public string Name
            {
                get { return _name; }
            }

            public string[] PropertyDependendcies
            {
                // Union of the dependencies of every merged property, without duplicates; each
                // read builds a new array.
                get
                {
                    var list = new HashSet<string>();
                    for (int i = 0; i < _properties.Count; i++)
                    {
                        var deps = _properties[i].PropertyDependendcies;
                        if (deps != null)
                        {
                            for (int j = 0; j < deps.Length; j++)
                            {
                                list.Add(deps[j]);
                            }
                        }
                    }
                    return list.ToArray();
                }
            }

            public Type PropertyType
            {
                get { return _propertyType; }
            }

            public Type DeclaringType
            {
                // Merged properties may come from different declaring types, so none is reported.
                get { return null; }
            }

            public string PropertyEditorKey
            {
                get
                {
                    // Takes the key from the first merged property, or returns null once the list
                    // has been emptied by a conflict.
                    if (_properties == null || _properties.Count == 0)
                        return null;
                    return _properties.First().PropertyEditorKey;
                }
            }

            public bool HasDefaultValue
            {
                get { return _hasDefaultValue; }
            }
            public object DefaultValue
            {
                get { return _defaultValue; }
            }
            public bool IsBrowsable
            {
                get { return _isBrowsable; }
            }
            public bool HasCustomContainer
            {
                get { return _hasCustomContainer; }
            }
            public GridPosition Position
            {
                get { return _position; }
            }
            public EditablePropertyCategory Category
            {
                get { return _category; }
            }
            public string Description
            {
                get { return _description; }
            }
            public EditorAttribute Editor
            {
                get { return _editor; }
            }
            public bool? IsEnabled
            {
                get { return _isEnabled; }
            }
            public bool UpdatesMultipleProperties
            {
                // True when any merged property updates multiple properties.
                get { return _properties.Any(x => { return x.UpdatesMultipleProperties; }); }
            }
            public Func<IEnumerable<object>, bool> IsEnabledFunc
            {
                get { return _isEnabledFunc; }
            }
            public bool IsSecondary
            {
                get { return _isSecondary; }
            }
            public string Caption
            {
                get { return _caption; }
            }

            /// <summary>
            /// True if any merged property reports itself defined for obj.
            /// </summary>
            public bool IsDefinedFor(object obj)
            {
                for (int i = 0; i < _properties.Count; i++)
                {
                    if (_properties[i].IsDefinedFor(obj))
                        return true;
                }
                return false;
            }

            public object ConvertTo(object propertyValue, Type type, MetadataService metadataService)
            {
                // Conversion uses the first merged property; Merge only accepts properties with
                // the same PropertyType.
                if (_properties.Count == 0)
                    return propertyValue;

                return _properties[0].ConvertTo(propertyValue, type, metadataService);
            }

            public object ConvertFrom(object value, MetadataService metadataService)
            {
                if (_properties.Count == 0)
                    return value;

                return _properties[0].ConvertFrom(value, metadataService);
            }

            public object GetValue(object obj)
            {
                bool equalValues;
                // Reads through the property defined for obj, and gives null when none of them
                // covers it.
                return GetValue(new[] { obj }, out equalValues);
            }

            public void Validate(object value, IEnumerable<object> objects)
            {
                // Every merged property validates the value, so it must satisfy each object's
                // rules; the first exception stops the loop.
                for (int i = 0; i < _properties.Count; i++)
                {
                    _properties[i].Validate(value, objects);
                }
            }

            public void GetValues(object[] objs, Dictionary<object, object> values)
            {
                var lastProperty = 0;
                // Objects that no merged property covers are skipped and get no entry in values.
                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    if (property == null)
                        continue;
                    values.Add(obj, property.GetValue(obj));
                }
            }

            public void SetValue(object obj, object value)
            {
                // Writes through the property defined for obj, and does nothing when none covers
                // it.
                SetValues(new[] { obj }, value);
            }
            /// <summary>
            /// Extra attributes are ignored for merged properties.
            /// </summary>
            public void AddExtraAttribute(Attribute attribute) { }
            public void ClearExtraAttributes() { }

            public void SetValues(object[] objs, Dictionary<object, object> values)
            {
                // Writes only objects that both have a defining property and have an entry in
                // values.
                var lastProperty = 0;
                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);

                    object val;
                    if (property != null && values.TryGetValue(obj, out val))
                        property.SetValue(obj, val);
                }
            }

            public void Merge(IEditableProperty property)
            {
                // Once the list has been emptied by a conflict, later merges are ignored, so the
                // wrapper stays invalid.
                if (!Valid)
                    return;

                // Name, type, IsSecondary and Caption must all match; otherwise the list is
                // emptied and PruneMergedProperties drops the wrapper.
                if (_name != property.Name || _propertyType != property.PropertyType ||
                    _isSecondary != property.IsSecondary || _caption != property.Caption)
                {
                    _properties.Clear();
                    return;
                }

                // Editors must be the same reference or equal by Equals; a null on one side counts
                // as a conflict.
                if (_editor != property.Editor)
                {
                    if (_editor == null || property.Editor == null || !_editor.Equals(property.Editor))
                    {
                        _properties.Clear();
                        return;
                    }
                }

                // References are compared first, then Equals: two separately boxed 5s are
                // different references but equal, so the default is kept.
                if (_defaultValue != property.DefaultValue)
                {
                    if (_defaultValue == null || !_defaultValue.Equals(property.DefaultValue))
                    {
                        _hasDefaultValue = false;
                        _defaultValue = false;
                    }
                }

                // Browsable stays true only while every merged property is browsable.
                if (_isBrowsable != property.IsBrowsable)
                    _isBrowsable = false;

                // A differing description is blanked, so no help text is shown in Load.
                if (_description != property.Description)
                    _description = string.Empty;

                // Nullable comparison, so true against null differs and turns the editor disabled.
                if (_isEnabled != property.IsEnabled)
                    _isEnabled = false;

                // Delegates are compared by equality, so different functions drop the function and
                // Load ignores it.
                if (_isEnabledFunc != property.IsEnabledFunc)
                    _isEnabledFunc = null;

                _properties.Add(property);
            }

            private object GetValue(object[] objs, out bool equalValues)
            {
                // Objects with no defining property are skipped. The first value read is the
                // candidate; a later value that is neither the same reference nor Equals to it
                // gives null with equalValues false.
                bool firstTime = true;
                object returnValue = null;
                int lastProperty = 0;

                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    if (property == null)
                        continue;

                    if (firstTime)
                    {
                        returnValue = property.GetValue(obj);
                        firstTime = false;
                    }
                    else
                    {
                        object value = property.GetValue(obj);
                        if (returnValue != value)
                        {
                            if (returnValue == null || !returnValue.Equals(value))
                            {
                                equalValues = false;
                                return null;
                            }
                        }
                    }
                }
                equalValues = true;
                return returnValue;
            }

            private IEditableProperty GetProperty(object obj, ref int lastProperty)
            {
                // The search starts at the previous match and then wraps to the start, and
                // lastProperty is updated so the next object tries that property first. Example:
                // with three properties and lastProperty 2, the order is 2, 0, 1.
                for (int i = lastProperty; i < _properties.Count; i++)
                {
                    var property = _properties[i];
                    if (property.IsDefinedFor(obj))
                    {
                        lastProperty = i;
                        return property;
                    }
                }
                for (int i = 0; i < lastProperty; i++)
                {
                    var property = _properties[i];
                    if (property.IsDefinedFor(obj))
                    {
                        lastProperty = i;
                        return property;
                    }
                }
                return null;
            }

            private void SetValues(object[] objs, object value)
            {
                // The same value goes to each object through its own defining property; objects
                // none of them covers are left unchanged.
                var lastProperty = 0;
                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    if (property != null)
                        property.SetValue(obj, value);
                }
            }
        }
        #endregion
    }
}

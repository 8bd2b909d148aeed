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
    /// A control that displays editors for the properties of one or more objects.
    /// </summary>

    public class DataPropertyEditor :  Control
    {

        #region Static Data Members - Private & Internal

        #region Panel
        internal static readonly WrapPanel Panel;
        #endregion //Panel
        
        #endregion //Static Data Members - Private & Internal

        #region Static Data Members - Public

        #region Dependency Properties

        #region LayoutItems

        /// <summary>
        /// Identifies the <see cref="Items"/> property.
        /// </summary>
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.Register("Items", typeof(ObservableCollection<FrameworkElement>), typeof(DataPropertyEditor), null);

        #endregion //LayoutItems
        #region EmbeddedItems

        /// <summary>
        /// Identifies the <see cref="EmbeddedItems"/> property.
        /// </summary>
        public static readonly DependencyProperty EmbeddedItemsProperty = DependencyProperty.Register("EmbeddedItems", typeof(ObservableCollection<FrameworkElement>), typeof(DataPropertyEditor), null);

        #endregion //EmbeddedItems
        #region SelectedObjectName

        /// <summary>
        /// Identifies the <see cref="SelectedObjectName"/> property.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectNameProperty = DependencyProperty.Register("SelectedObjectName", typeof(string), typeof(DataPropertyEditor), null);

        #endregion //SelectedObjectName
        #region PropertiesPanelTemplate

        /// <summary>
        /// Identifies the <see cref="PropertiesPanelTemplate"/> property.
        /// </summary>
        public static readonly DependencyProperty PropertiesPanelTemplateProperty = DependencyProperty.Register("PropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(DataPropertyEditor), null);

        #endregion //PropertiesPanelTemplate
        #region DefaultGroupPropertiesPanelTemplate

        /// <summary>
        /// Identifies the <see cref="DefaultGroupPropertiesPanelTemplate"/> property.
        /// </summary>
        public static readonly DependencyProperty DefaultGroupPropertiesPanelTemplateProperty = DependencyProperty.Register("DefaultGroupPropertiesPanelTemplate", typeof(ItemsPanelTemplate), typeof(DataPropertyEditor), null);

        #endregion //DefaultGroupPropertiesPanelTemplate
		#region DefaultCaptionWidth

        /// <summary>
        /// Identifies the <see cref="DefaultCaptionWidth"/> property.
        /// </summary>
        public static readonly DependencyProperty DefaultCaptionWidthProperty = DependencyProperty.Register("DefaultCaptionWidth", typeof(double), typeof(DataPropertyEditor), new PropertyMetadata(100d));

        #endregion //DefaultCaptionWidth
		#region BindingBrowser
		/// <summary>
		/// Identifies the <see cref="BindingBrowser"/> property
		/// </summary>
		public static readonly DependencyProperty BindingBrowserProperty = DependencyProperty.Register(
			"BindingBrowser", typeof (IBindingBrowser), typeof (DataPropertyEditor), null);
		#endregion //BindingBrowser
		#region UseCategories
		/// <summary>
		/// Identifies the <see cref="UseCategories"/> property
		/// </summary>
		public static readonly DependencyProperty UseCategoriesProperty = DependencyProperty.Register(
			"UseCategories", typeof (bool), typeof (DataPropertyEditor), new PropertyMetadata(true));
		#endregion //UseCategories
		#region EditorStylePrefix
		/// <summary>
		/// Identifies the <see cref="EditorStylePrefix"/> property
		/// </summary>
		public static readonly DependencyProperty EditorStylePrefixProperty = DependencyProperty.Register(
			"EditorStylePrefix", typeof (string), typeof (DataPropertyEditor), new PropertyMetadata(null));
		#endregion //EditorStylePrefix
		#region DefaultCategory
        /// <summary>
        /// Identifies the <see cref="DefaultCategory"/> property
        /// </summary>
        public static readonly DependencyProperty DefaultCategoryProperty = DependencyProperty.Register(
			"DefaultCategory", typeof (EditablePropertyCategory), typeof (DataPropertyEditor),
            new PropertyMetadata(new EditablePropertyCategory()));
        #endregion //DefaultCategory
        #endregion //Dependency Properties

        /// <summary>
        /// Holds each editor's snapshot of object values, keyed by object. It is taken at BeginEdit
        /// and cleared at EndEdit.
        /// </summary>
        private static readonly DependencyProperty OriginalValuesProperty = DependencyProperty.RegisterAttached(
            "OriginalValues", typeof(Dictionary<object, object>), typeof(DataPropertyEditor), new PropertyMetadata(null));
        #endregion //Static Data Members - Public
        
        #region Instance Data Members - Private

        private readonly Dictionary<string, PropertyEditorControl> _editorByPropertyNameCache;
		private readonly Dictionary<string, List<PropertyEditorControl>> _dependentEditorsByPropertyNameCache;
        private readonly Dictionary<string, Style> _categoryStyleCache; 
		private readonly Dictionary<EditorAttribute, Style> _editorStyleCache;
		private readonly Dictionary<Type, Style> _styleByTypeCache;
        private readonly Dictionary<EditorPositionKey, FrameworkElement> _usedPositions;
        private readonly Dictionary<string, PropertyGroupPanel> _propertyGroupByNameCache; 
		private object[] _loadedObjects;
        private PropertyEditorControl _currentFocusedEditor;
        private PropertyEditorControl _currentEditingEditor;
        /// <summary>
        /// Always null. MultipleEditableProperty.IsNotSetValue therefore treats any null as not
        /// set.
        /// </summary>
        private static readonly object _NotSetValue=null;
        #endregion //Instance Data Members

        #region Constructor
        /// <summary>
        /// Creates a new instance of the DataPropertyEditor class.
        /// </summary>
        public DataPropertyEditor()
        {
            DefaultStyleKey = typeof(DataPropertyEditor);
            UseCategories = true;

            _editorByPropertyNameCache = new Dictionary<string, PropertyEditorControl>();
            _dependentEditorsByPropertyNameCache = new Dictionary<string, List<PropertyEditorControl>>();
            _propertyGroupByNameCache = new Dictionary<string, PropertyGroupPanel>();
            _categoryStyleCache = new Dictionary<string, Style>();
            _editorStyleCache = new Dictionary<EditorAttribute, Style>();
            _styleByTypeCache = new Dictionary<Type, Style>();
            _usedPositions = new Dictionary<EditorPositionKey, FrameworkElement>();

            if(Items == null)
            {
                Items = new ObservableCollection<FrameworkElement>();
            }

            if (EmbeddedItems == null)
            {
                EmbeddedItems = new ObservableCollection<FrameworkElement>();
            }

            Items.CollectionChanged += ItemsCollectionChanged;
            PropertyEditorKey = "";
            MetadataService = new MetadataService();
        }

        #endregion //Constructor

        #region Properties

        #region Public

        #region NotSetValue

        /// <summary>
        /// Object used to indicate that the value is missing. E.g. to signify that the object has no editor control associated.
        /// </summary>
        public static object NotSetValue
        {
            get { return _NotSetValue; }
        }
        #endregion // NotSetValue

        #region EditorStylePrefix

        /// <summary>
        /// Specifies prefix of the editor style which is searched for styles in the resources. This allows theming of the
        /// editors and category headers.
        /// </summary>
        /// <remarks>
        /// When a category is specified, default style prefix is the catogory name,
        /// when Editor is specified the default style prefix is smart name of the editor type.
        /// When <see cref="EditorStylePrefix"/> is defined, the prefix is put before the default prefix.
        /// </remarks>
        public string EditorStylePrefix
        {
            get { return (string)GetValue(EditorStylePrefixProperty); }
            set { SetValue(EditorStylePrefixProperty, value); }
        }
        #endregion //EditorStylePrefix

        #region MetadataService
        public IMetadataService MetadataService { get; set; }

        #endregion //MetadataService
        #region UseCategories

        /// <summary>
        /// Gets/sets whether properties should be grouped under categories.
        /// </summary>
        public bool UseCategories
        {
            get { return (bool)GetValue(UseCategoriesProperty); }
            set { SetValue(UseCategoriesProperty, value); }
        }
        #endregion //UseCategories
        #region DefaultCategory

        /// <summary>
        /// Gets/sets the default category for the properties which do not have explicitly assigned category.
        /// </summary>
        public EditablePropertyCategory DefaultCategory
        {
            get { return (EditablePropertyCategory)GetValue(DefaultCategoryProperty); }
            set { SetValue(DefaultCategoryProperty, value); }
        }
        #endregion //DefaultCategory
        #region LayoutItems

        /// <summary>
        /// Gets the items that are being shown in the layout panel.
        /// </summary>
        public ObservableCollection<FrameworkElement> Items
        {
            get 
            {
                // Created on first read, so callers never see a null Items.
                if (GetValue(ItemsProperty) == null)
                {
                    SetValue(ItemsProperty, new ObservableCollection<FrameworkElement>());
                }

                return (ObservableCollection<FrameworkElement>)GetValue(ItemsProperty); 
            }
            set { SetValue(ItemsProperty, value); }
        }
        #endregion //LayoutItems
        #region EmbeddedItems

        /// <summary>
        /// Gets the items that are embedded into the editor in addition to the property editors.
        /// </summary>
        public ObservableCollection<FrameworkElement> EmbeddedItems
        {
            get { return (ObservableCollection<FrameworkElement>)GetValue(EmbeddedItemsProperty); }
            set { SetValue(EmbeddedItemsProperty, value); }
        }
        #endregion //EmbeddedItems
        #region SelectedObjectName

        /// <summary>
        /// The name of the currently selected object.
        /// </summary>
        public string SelectedObjectName
        {
            get { return (string)GetValue(SelectedObjectNameProperty); }
            set { SetValue(SelectedObjectNameProperty, value); }
        }
        #endregion //SelectedObjectName
        
        #region PropertiesPanelTemplate

        /// <summary>
        /// Gets/sets the panel to use for the root property panel.
        /// </summary>
        public ItemsPanelTemplate PropertiesPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(PropertiesPanelTemplateProperty); }
            set { SetValue(PropertiesPanelTemplateProperty, value); }
        }
        #endregion //PropertiesPanelTemplate
		#region BindingBrowser
		/// <summary>
		/// Gets or sets the object providing access to the properties used inside bindings (e.g. VisibleWhenBinding).
		/// </summary>
		public IBindingBrowser BindingBrowser
		{
			get { return (IBindingBrowser)GetValue(BindingBrowserProperty); }
			set { SetValue(BindingBrowserProperty, value); }
		}
		#endregion //BindingBrowser
        #region DefaultGroupPropertiesPanelTemplate

        /// <summary>
        /// Gets/sets the default panel to use to display properties in category property groups.
        /// </summary>
        public ItemsPanelTemplate DefaultGroupPropertiesPanelTemplate
        {
            get { return (ItemsPanelTemplate)GetValue(DefaultGroupPropertiesPanelTemplateProperty); }
            set { SetValue(DefaultGroupPropertiesPanelTemplateProperty, value); }
        }
        #endregion //DefaultGroupPropertiesPanelTemplate
		#region DefaultCaptionWidth
        /// <summary>
        /// Gets/sets the default width of the property editor's caption.
        /// </summary>
        public double DefaultCaptionWidth
        {
            get { return (double)GetValue(DefaultCaptionWidthProperty); }
            set { SetValue(DefaultCaptionWidthProperty, value); }
        }

        #endregion //DefaultCaptionWidth
		#region PropertyEditorKey
		/// <summary>
		/// Gets/sets the used Key value used to filter property enumerated using <see cref="MetadataService"/>.
		/// </summary>
		public string PropertyEditorKey { get; set; }
		#endregion //PropertyEditorKey

		#region Initializing

		/// <summary>
		/// Indicates whether the editor is initializing (filling his controls).
		/// </summary>
		protected bool Initializing { get; set; }

		#endregion //Initializing

		#endregion //Public

		#endregion //Properties
		#region Methods

		#region Public

        #region ClearCaches

        /// <summary>
        /// Clears all internal caches.
        /// </summary>
        /// <remarks>
        /// Use this method to clear all the internal caches of the editor. This must be done if the values cached
        /// inside are dependent on some context which is now invalid, so the controls can be correctly loaded again.
        /// </remarks>
        public void ClearCaches()
        {
            // Afterwards GetEditor returns null and HasEditors false until the next load. The
            // per-type style cache and the occupied cells are kept.
            _propertyGroupByNameCache.Clear();
            _editorByPropertyNameCache.Clear();
            _dependentEditorsByPropertyNameCache.Clear();
            _categoryStyleCache.Clear();
            _editorStyleCache.Clear();
        }
        #endregion //ClearCaches

        #region HasEditors

        /// <summary>
        /// Returns true when there is currently at least one editor in the editor metadata.
        /// </summary>
        /// <returns>True when at least one editor in metadata is present, othwerise false.</returns>
        public bool HasEditors()
        {
            return _editorByPropertyNameCache.Keys.Any();
        }

        #endregion //HasEditors

        #region LoadObject

        /// <summary>
        /// Loads the property editors necessary for the metadata of a specified object.
        /// </summary>
        /// <param name="obj">The object whose metadata is to be shown in the editor</param>
        public void LoadObject(object obj)
        {
            IEnumerable<IEditableProperty> configProperties = MetadataService.GetConfiguredProperties(obj, PropertyEditorKey);
            Load(configProperties, obj);
        }
        #endregion //LoadObject

        #region LoadObjects

        /// <summary>
        /// Loads the property editors necessary for the metadata of the specified objects.
        /// </summary>
        /// <param name="objects">An enumeration of objects whose collective properties are to be loaded.</param>
        /// <param name="onlyCommonProperties">Indicates whether only the properties that are present for every object should be loaded.</param>
        public void LoadObjects(IEnumerable objects, bool onlyCommonProperties)
        {
            string key = PropertyEditorKey;
            List<MultipleEditableProperty> mergedList;
            int mergeCount;
            object[] objs;

            IEnumerable<IEditableProperty> mergedProperties = GetProperties(objects, key, onlyCommonProperties, out mergedList, out mergeCount, out objs);
            Load(mergedProperties, objs);
        }

        #endregion //LoadObjects
        #region GetCommonProperties

        /// <summary>
        /// Returns properties common to a specified set of objects.
        /// </summary>
        /// <param name="objects">The objects from which to extract common properties</param>
        /// <returns>Common properties between the set of objects.</returns>
        public IEnumerable<IEditableProperty> GetCommonProperties(IEnumerable objects)
        {
            string key = PropertyEditorKey;
            List<MultipleEditableProperty> mergedList;
            int mergeCount;
            object[] objs;
            
            return GetProperties(objects, key, true, out mergedList, out mergeCount, out objs);
        }
        #endregion //GetCommonProperties
        
        #region GetDefaultValue

        /// <summary>
        /// Retrieves the default value of the property presented by the specified control.
        /// </summary>
        /// <param name="control">The visual control presenting the property.</param>
        /// <param name="defaultValue">The default value of the property. This parameter is passed uninitialized.</param>
        /// <returns>True when the property has a single default value, otherwise false.</returns>
        public bool GetDefaultValue(PropertyEditorControl control, out object defaultValue)
        {
            var property = control.Property;
            var mp = property as MultipleEditableProperty;
            // A property that is not merged always reports a single default.
            if(mp == null)
            {
                defaultValue = property.DefaultValue;
                return true;
            }

            defaultValue = property.DefaultValue;
            return mp.HasDefaultValue;
        }
        #endregion //GetDefaultValue

        #region ConfigureGroup

        /// <summary>
        /// Configures a group with the specified name.
        /// </summary>
        /// <param name="groupName">The name of the group to configure.</param>
        /// <param name="groupStyle">The style that will be applied to the specified group overriding the default.</param>
        /// <param name="propertiesPanelTemplate">The properties' panel template that will be applied to the specified group.</param>
        public void ConfigureGroup(string groupName, Style groupStyle, ItemsPanelTemplate propertiesPanelTemplate)
        {
            PropertyGroupPanel propertyGroup = GetGroup(groupName);
            if(propertyGroup != null)
            {
                propertyGroup.Style = groupStyle;
                propertyGroup.PropertiesPanelTemplate = propertiesPanelTemplate;
            }

        }
        #endregion //ConfigureGroup

        #region FocusEditor

        /// <summary>
        /// Focuses a property with the specified name.
        /// </summary>
        /// <param name="propertyName">The name of the property to focus.</param>
        public void FocusEditor(string propertyName)
        {
            // The previous editor goes to Unfocused even when no editor matches propertyName, and
            // it then stays the remembered one.
            if(_currentFocusedEditor != null)
            {
                VisualStateManager.GoToState(_currentFocusedEditor, "Unfocused", true);
            }

            PropertyEditorControl editor = GetEditor(propertyName);
            
            if(editor != null)
            {
                _currentFocusedEditor = editor;
                VisualStateManager.GoToState(editor, "Focused", true);
            }
            
        }
        #endregion //FocusEditor

        #region GetEditor
        /// <summary>
        /// Retrieves the editor for the given property.
        /// </summary>
        /// <param name="propertyName">The name of the property for which to retrieve the editor.</param>
        /// <returns>The property editor visual control, null if the specified property does not exist.</returns>
        public PropertyEditorControl GetEditor(string propertyName)
        {
            PropertyEditorControl editor;

            if (_editorByPropertyNameCache.TryGetValue(propertyName, out editor))
            {
                return editor;
            }
            return null;
        }

        #endregion //GetEditor

        #region UpdateProperty

        /// <summary>
        /// Updates the value, enabled an visible state of the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property.</param>
        /// <param name="updateAlways">When set to true the update is performed no matter the editor state.</param>
        /// <remarks>
        /// This method can be used to update the editor state when the properties have been changed from within the code
        /// and the editor itself could not receive the notification of the change.
        /// </remarks>
		public void UpdateProperty(string propertyName, bool updateAlways)
		{
			var editor = GetEditor(propertyName);
			if (editor != null)
			{
				// Without updateAlways, the editor is refreshed only when its display differs from
				// the objects of the last load.
				if (updateAlways || ShouldUpdate(editor))
				{
					SetInitialValue(editor, _loadedObjects);
					UpdateEditorVisibility(editor);
				}
			}
		}
        #endregion //UpdateProperty

		#region Reset

		/// <summary>
		/// Clears all property editors.
		/// </summary>
		public void Reset()
		{
            // Groups are emptied before Items is cleared so editors leave their panels. Each
            // cached editor is deactivated before the caches drop it.
            for (int i = 0; i < Items.Count; i++)
            {
                var group = Items[i] as PropertyGroupPanel;
                if(group != null)
                {
                    group.ClearItems();
                }
            }

            _usedPositions.Clear();
            _propertyGroupByNameCache.Clear();
            
            foreach (var editor in _editorByPropertyNameCache.Values)
            {
                editor.Deactivated();
            }

            _editorByPropertyNameCache.Clear();
			_dependentEditorsByPropertyNameCache.Clear();
			Items.Clear();

            if (EmbeddedItems != null && EmbeddedItems.Count > 0)
			{
			    // The group cache was just cleared, so the default group is always created anew
			    // here. The embedded items are added to it before any property editor.
			    if (UseCategories)
			    {
			        var group = GetGroup(DefaultCategory.Name);
			        if (group == null)
			        {
			            group = CreateGroup(DefaultCategory, DefaultGroupPropertiesPanelTemplate);
			            _propertyGroupByNameCache.Add(DefaultCategory.Name, group);
			        }

			        AddPropertyGroupPanel(group);
			        foreach (var item in EmbeddedItems)
			        {
			            if(!group.Properties.Contains(item))
                        {
                            group.Properties.Add(item);
                        }
			        }
			    }
                else
                {
                    foreach (var item in EmbeddedItems)
                    {
                        Items.Add(item);
                    }
                }
			}
		}

        #endregion //Reset

        #region DisableInactiveEditors

        /// <summary>
        /// Disables all editors except the current editor.
        /// </summary>
        /// <remarks>
        /// This method can be used to temporarily restrict the interaction to the editor currently being edited.
        /// </remarks>
        public void DisableInactiveEditors()
        {
            // Outside an edit no editor is current, so all of them are disabled.
            foreach (var name in _editorByPropertyNameCache.Keys)
            {
                PropertyEditorControl editor = _editorByPropertyNameCache[name];
                if (editor != _currentEditingEditor)
                {
                    editor.IsEnabled = false;
                }
                
            }
        }
        #endregion //DisableInactiveEditors
        #region EnableAllEditors

        ///<summary>
        /// Enables all editors.
        ///</summary>
        ///<remarks>
        /// <para>
        /// This method must be called when the restrictions enabled by the <see cref="DisableInactiveEditors"/> method needs to be
        /// removed and all the editors should be returned in their normal state.
		/// </para>
        /// </remarks>
        public void EnableAllEditors()
        {
            // Enables every editor regardless of the IsEnabled or IsEnabledFunc given by metadata.
            foreach (var name in _editorByPropertyNameCache.Keys)
            {
                var editor = _editorByPropertyNameCache[name];
                editor.IsEnabled = true;
            }
        }
        
        #endregion //EnableAllEditors

        #endregion //Public

        #region Protected

        #region UpdateDependentEditors

        /// <summary>
        /// Updates the editors that depend on a value of an editors for the specified property.
        /// </summary>
        /// <param name="propertyName">The name of the property for which to update dependent editors.</param>
        /// <param name="ignoreThisProperty">An editable property that should not be updated.</param>
        protected void UpdateDependentEditors(string propertyName, IEditableProperty ignoreThisProperty)
        {
            List<PropertyEditorControl> dependendents;
            if (_dependentEditorsByPropertyNameCache.TryGetValue(propertyName, out dependendents))
            {
                for (int i = 0; i < dependendents.Count; i++)
                {
                    var editorControl = dependendents[i];
                    // Compared by reference, so the property whose change triggered the update can
                    // be skipped.
                    if(editorControl.Property != ignoreThisProperty)
                    {
						SetInitialValue(editorControl, _loadedObjects);
						UpdateEditorVisibility(editorControl);
                    }
                }
            }
        }
        #endregion //UpdateDependentEditors

        #region CreateGroup

        /// <summary>
        /// Creates the <see cref="PropertyGroupPanel"/> for the specific category.
        /// </summary>
        /// <param name="category">The category for which to create the property group panel.</param>
        /// <param name="itemsPanelTemplate">The panel template used for the properties of the group.</param>
        /// <returns>The <see cref="PropertyGroupPanel"/> for the category.</returns>
        protected virtual PropertyGroupPanel CreateGroup(EditablePropertyCategory category, ItemsPanelTemplate itemsPanelTemplate)
        {
            PropertyGroupPanel propertyGroup = new PropertyGroupPanel()
            {
                Caption = category.Name,
                CategoryIndex = category.Index,
                Tips = category.Tips
            };

	        var style = GetCategoryStyle(category);
            if (style != null)
            {
                propertyGroup.Style = style;
            }

            // A template already set on the group, for example by the style applied above, is
            // kept. itemsPanelTemplate only fills an empty slot.
            if (itemsPanelTemplate != null && propertyGroup.PropertiesPanelTemplate == null)
            {
                propertyGroup.PropertiesPanelTemplate = itemsPanelTemplate;
            }

            return propertyGroup;
        }
        #endregion //CreateGroup
        #region CreateEditorInstance

        /// <summary>
        /// Creates instance of an editor of specified type.
        /// </summary>
        /// <param name="editorType">Type of the editor to create.</param>
        /// <returns>An instance of the editor control.</returns>
        /// <remarks>
        /// Override this method to support creating editors with parameters that are not initialized using the default
        /// constructor. Default implementation simply creates the instance using <see cref="Activator"/> class.
        /// </remarks>
        protected virtual PropertyEditorControl CreateEditorInstance(Type editorType)
        {
            return Activator.CreateInstance(editorType) as PropertyEditorControl;
        }
        #endregion //CreateEditorInstance
        #endregion //Protected

        #region Private

        #region LoadObjects

        private static Dictionary<object, object> GetOriginalValues(DependencyObject obj)
        {
            return (Dictionary<object, object>)obj.GetValue(OriginalValuesProperty);
        }

        private static void SetOriginalValues(DependencyObject obj, Dictionary<object, object> value)
        {
            obj.SetValue(OriginalValuesProperty, value);
        }

        private IEnumerable<IEditableProperty> GetProperties(IEnumerable objects, string key, bool onlyCommonProperties,
                                                             out List<MultipleEditableProperty> mergedList, out int mergeCount, out object[] objs)
		{
            IEnumerable<IEditableProperty> resultProperties = null;
            mergedList = null;
			Dictionary<string, MultipleEditableProperty> definedProperties = null;

			mergeCount = 0;
            objs = objects.Cast<object>().ToArray();
			foreach (var obj in objs)
			{
				var configProperties = MetadataService.GetConfiguredProperties(obj, key);
                // Objects without configured properties are skipped and are not counted in
                // mergeCount.
                if (configProperties == null)
                    continue;

                // The first object that yields properties is used unmerged. A merge list is built
                // only once a second object yields some, and the first object's properties are
                // merged into it before the second's.
                if (resultProperties == null)
                {
                    resultProperties = configProperties;
                }
                else
                {
                    if (mergedList == null)
                    {
                        mergedList = new List<MultipleEditableProperty>();
                        definedProperties = new Dictionary<string, MultipleEditableProperty>();
                        MergeProperties(mergedList, definedProperties, resultProperties);

                        resultProperties = mergedList;
                    }

                    MergeProperties(mergedList, definedProperties, configProperties);
                }

                mergeCount++;
			}

		    // Example: three objects where one returns null give mergeCount 2, so with
		    // onlyCommonProperties a property survives only with Count 2. With a single
		    // contributing object nothing is merged or pruned, so onlyCommonProperties has no
		    // effect.
		    if (mergedList != null)
		        PruneMergedProperties(mergedList, mergeCount, onlyCommonProperties);

		    return resultProperties;
		}

        private static void PruneMergedProperties(List<MultipleEditableProperty> properties, int mergeCount, bool onlyCommon)
		{
			// Walks backwards so that RemoveAt does not shift entries still to be visited.
			for (int i = properties.Count - 1; i >= 0; i--)
			{
				var property = properties[i];
                if (!property.Valid || (onlyCommon && property.Count != mergeCount))
                {
					// we only want intersection of all properties
                    properties.RemoveAt(i);
                }
			}
		}

        /// <summary>
        /// PrepareValuesForMultipleEdit lets the editor decide whether two values count as equal
        /// and may adjust the running value by ref. The first disagreement stops the scan and
        /// returns null. Only an agreed value is converted to the control's expected type, and with
        /// no objects that is the conversion of null, with equalValues true.
        /// </summary>
        private object GetObjectsValueInEditor(PropertyEditorControl editorControl, object[] objs, out bool equalValues)
        {
            bool first = true;
            object value = null;

            for (int i = 0; i < objs.Length; i++)
            {
                var obj = objs[i];
                object val = editorControl.Property.GetValue(obj);
                if (first)
                {
                    value = val;
                    first = false;
                }
                else
                {
                    if (!editorControl.PrepareValuesForMultipleEdit(val, ref value))
                    {
						equalValues = false;
						return null;
                    }
                }
            }

			equalValues = true;
			return editorControl.Property.ConvertTo(value, editorControl.GetControlExpectedType(), MetadataService);
        }

        private void MergeProperties(List<MultipleEditableProperty> properties, Dictionary<string, MultipleEditableProperty> definedProperties,
                                     IEnumerable<IEditableProperty> newProperties)
        {
            MultipleEditableProperty oldProperty;
            string name;
            foreach (var property in newProperties)
            {
                name = property.Name;
                if(definedProperties.TryGetValue(name, out oldProperty))
                {
                    oldProperty.Merge(property);
                }
                else
                {
                    oldProperty = new MultipleEditableProperty(property, this);
                    properties.Add(oldProperty);
                    definedProperties.Add(property.Name, oldProperty);
                }

            }
        }

        /// <summary>
        /// Determines the position of the editor in the panel - based on the Row and column specified in the editable property.
        /// </summary>
        /// <param name="editor">The editor that should be placed on the new position.</param>
        /// <param name="property">The property specifying the row and column - it's used to create a key for storing used position.</param>
        /// <param name="oldVisual">Returns the visual that is being replaced by a new visual. This visual must be removed from
        /// the panel and replaced with the value returned from the function.</param>
        /// <returns>The visual representing the editor in the panel.</returns>
        /// <remarks>
        /// When no position has been specified, the editor itself is returned. When there was already editor on the position defined by the
        /// property, a container is returned.
        /// </remarks>
        private FrameworkElement LoadEditorPosition(PropertyEditorControl editor, IEditableProperty property, out FrameworkElement oldVisual)
        {
            oldVisual = null;
            if (property.Position == null)
            {
                // Without a position the editor itself is placed, and no cell is tracked.
                return editor;
            }

            FrameworkElement result;
            var key = new EditorPositionKey(property);
            
            FrameworkElement oldElement;
            // The first editor in a cell gets the grid attached values and is recorded as the
            // cell's occupant.
            if (!_usedPositions.TryGetValue(key, out oldElement))
            {
                Grid.SetColumn(editor, property.Position.Column);
                Grid.SetRow(editor, property.Position.Row);
                // Spans are written only above 1; otherwise Grid's default span of 1 applies.
                if(property.Position.ColumnSpan > 1)
                {
                    Grid.SetColumnSpan(editor, property.Position.ColumnSpan);
                }

                if (property.Position.RowSpan > 1)
                {
                    Grid.SetRowSpan(editor, property.Position.RowSpan);
                }

                _usedPositions.Add(key, editor);

                result = editor;
            }
            else
            {
                // The property already occupies the position
                var oldEditor = oldElement as PropertyEditorControl;
                // A second editor in a cell puts both into a horizontal StackPanel that takes over
                // the cell. The first editor is returned in oldVisual so the caller removes it
                // from its collection before adding the container.
                if (oldEditor != null)
                {
                    // The other visual is an editor, create a stack panel and add both editors to the panel.
                    var container = new StackPanel() { Orientation = Orientation.Horizontal };
                    container.Children.Add(oldEditor);
                    container.Children.Add(editor);
                    Grid.SetColumn(container, property.Position.Column);
                    Grid.SetRow(container, property.Position.Row);

                    _usedPositions[key] = container;

                    oldVisual = oldEditor;
                    result = container;
                }
                else
                {
                    // The visual is container, simply add the editor to the container!
                    ((StackPanel)oldElement).Children.Add(editor);
                    // Third and later editors join the existing container. Null tells the caller
                    // there is nothing new to add.
                    result = null;
                }
            }
            // Alignment applies to the editor itself, even when it sits in a shared container.
            if (property.Position.HorizontalAlignment != null)
            {
                editor.HorizontalAlignment = property.Position.HorizontalAlignment.Value;
            }

            if (property.Position.VerticalAlignment != null)
            {
                editor.VerticalAlignment = property.Position.VerticalAlignment.Value;
            }

            return result;
        }

        private void OnEditorEndEdit(object sender, EventArgs e)
        {
            var editor = (PropertyEditorControl)sender;

            // Cleared before EditorEndEdit is raised, so a not-set value arriving later finds
            // nothing to restore and changes nothing.
            ClearOriginalValues(editor);
            var affectedObjects = GetAffectedObjects(editor.Property);
            if (EditorEndEdit != null)
            {
                // EmptyEdit uses the static Equals, so two nulls count as an unchanged value.
                EditorEndEdit(editor, new EditingEventArgs() { Property = editor.Property, AffectedObjects = affectedObjects, EmptyEdit = Equals(editor.Value, editor.OriginalValue), Editor = editor});
            }

            _currentEditingEditor = null;
        }

        private void OnEditorBeginEdit(object sender, EventArgs e)
        {
            var editor = (PropertyEditorControl)sender;
            // Remembered so DisableInactiveEditors can leave this editor enabled; EndEdit clears
            // it.
            _currentEditingEditor = editor;

            StoreOriginalValues(editor);
            var affectedObjects = GetAffectedObjects(editor.Property);
            if (EditorBeginEdit != null)
            {
                EditorBeginEdit(editor, new EditingEventArgs() { Property = editor.Property, AffectedObjects = affectedObjects, Editor = editor});
            }
        }

        /// <summary>
        /// Editors added to Items directly get the change and focus handlers here.
        /// </summary>
        private void ItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var editor = item as PropertyEditorControl;
                    if(editor != null)
                    {
                        InitializeEditor(editor);
                    }
                }
            }
        }

        private void InitializeEditor(PropertyEditorControl editor)
        {
            editor.PropertyChanged -= OnVisualControlPropertyChanged;
            editor.GotFocus -= OnEditorGotFocus;
            editor.PropertyChanged += OnVisualControlPropertyChanged;
            editor.GotFocus += OnEditorGotFocus;
        }

        #endregion //LoadObjects

        #region Load

		private void Load(IEnumerable<IEditableProperty> properties, params object[] objs)
		{
            // Reset runs even when properties is null. A null list therefore leaves the editor
            // empty and raises no ObjectsLoaded.
            Reset();
            
            if (properties == null)
                return;

            _loadedObjects = objs;
            foreach (var accessibleProperty in properties)
            {
                if (!accessibleProperty.IsBrowsable)
                    continue;

                var editor = CreateEditor(accessibleProperty);
				// Detaching first keeps a single handler of each kind when a factory hands back an
				// editor instance it returned before.
				editor.BeginEdit -= OnEditorBeginEdit;
				editor.EndEdit -= OnEditorEndEdit;
				editor.PropertyChanged -= OnVisualControlPropertyChanged;
				editor.GotFocus -= OnEditorGotFocus;

				LoadEditorStyle(accessibleProperty.Editor, editor);

				editor.Caption = string.IsNullOrEmpty(accessibleProperty.Caption) ? accessibleProperty.Name : accessibleProperty.Caption;
				editor.BindingBrowser = BindingBrowser;
				editor.PropertyEditor = this;

				FrameworkElement oldVisual;
                FrameworkElement added = LoadEditorPosition(editor, accessibleProperty, out oldVisual);
				// A null result means the editor joined an existing shared container. Editors with
				// a custom container are not placed here but are still registered, hooked up and
				// given a value below.
				if (added != null && !accessibleProperty.HasCustomContainer)
				{
				    ObservableCollection<FrameworkElement> items;
				    if (UseCategories)
				    {
				        EditablePropertyCategory category = GetCategory(accessibleProperty);
				        if (category != null)
				        {
				            PropertyGroupPanel propertyGroup = GetGroup(category.Name);
				            // Groups are created on first use and inserted in CategoryIndex order.
				            if (propertyGroup == null)
				            {
				                propertyGroup = CreateGroup(category, DefaultGroupPropertiesPanelTemplate);
				                _propertyGroupByNameCache.Add(category.Name, propertyGroup);
                                AddPropertyGroupPanel(propertyGroup);
				            }

				            items = accessibleProperty.IsSecondary ? propertyGroup.SecondaryLevelProperties : propertyGroup.Properties;

				        }
				        else
				        {
				            items = Items;
				        }
				    }
				    else
				    {
				        items = Items;
				    }

				    if(oldVisual != null)
                    {
                        items.Remove(oldVisual);
                    }

                    if (!items.Contains(added))
                    {
                        items.Add(added);
                    }
				}

				InitializeEditor(editor);
				if (!string.IsNullOrEmpty(accessibleProperty.Description))
				{
					editor.HelpText = accessibleProperty.Description;
				}

				// A fixed IsEnabled wins over IsEnabledFunc. Both functions receive the whole
				// loaded set.
				if (accessibleProperty.IsEnabled.HasValue)
				{
					editor.IsEnabled = accessibleProperty.IsEnabled.Value;
				}
				else if (accessibleProperty.IsEnabledFunc != null)
				{
					editor.IsEnabled = accessibleProperty.IsEnabledFunc(_loadedObjects);
				}

				if (accessibleProperty.IsVisibleFunc != null)
				{
					editor.Visibility = accessibleProperty.IsVisibleFunc(_loadedObjects) ? Visibility.Visible : Visibility.Collapsed;
				}
				
				editor.BeginEdit += OnEditorBeginEdit;
				editor.EndEdit += OnEditorEndEdit;
                // Dictionary.Add throws on a duplicate name, so property names must be unique
                // within one load.
                _editorByPropertyNameCache.Add(accessibleProperty.Name, editor);

				// The editor is listed under each property it depends on. UpdateDependentEditors
				// later re-reads the value and visibility of every listed editor.
				if(accessibleProperty.PropertyDependendcies != null)
				{
					foreach (var dependency in accessibleProperty.PropertyDependendcies)
					{
						List<PropertyEditorControl> dependents;
						if (!_dependentEditorsByPropertyNameCache.TryGetValue(dependency, out dependents))
						    {
						    dependents = new List<PropertyEditorControl>();
						_dependentEditorsByPropertyNameCache.Add(dependency, dependents);
						}

						dependents.Add(editor);
					}
				}

				// The template is applied before the value is set so that the visual states used
				// in SetInitialValue exist. GoToState has no effect on a control without a
				// template.
				editor.ApplyTemplate();
				SetInitialValue(editor, _loadedObjects);
				editor.Activated();
			}

			// Raised once after all editors are created, with null event args.
			if(ObjectsLoaded != null)
			{
				ObjectsLoaded(this, null);
    }
		}

        private void AddPropertyGroupPanel(PropertyGroupPanel propertyGroup)
        {
            int index = Items.Count;
            // Example: with groups at CategoryIndex 1 and 3, a new group at 3 goes before the
            // existing 3, and one at 5 is appended. Items that are not groups are passed over.
            for (int i = 0; i < Items.Count; i++)
            {
                var group = Items[i] as PropertyGroupPanel;
                if(group != null && group.CategoryIndex >= propertyGroup.CategoryIndex)
                {
                    index = i;
                    break;
                }
            }

            Items.Insert(index, propertyGroup);
        }

        private EditablePropertyCategory GetCategory(IEditableProperty property)
        {
            return property.Category ?? DefaultCategory;
        }
        private PropertyEditorControl CreateEditor(IEditableProperty property)
		{
            PropertyEditorControl editorControl = null;

            EditorAttribute editor = property.Editor;
			if(editor != null)
			{
                if (editor.CreateEditorFunc != null)
                    editorControl = editor.CreateEditorFunc();
                else if (editor.EditorType != null)
                {
                    editorControl = CreateEditorInstance(editor.EditorType);
                }
            }

            // A factory function takes precedence over EditorType. A null from either, including
            // an EditorType that is not a PropertyEditorControl, falls back to the default editor.
            if(editorControl == null)
            {
                editorControl = EditControlsService.GetDefaultEditor(property.PropertyType);
            }
            else
            {
                // Only custom editors get DefaultCaptionWidth; default editors keep their own
                // caption width.
                editorControl.CaptionWidth = DefaultCaptionWidth;
            }

            editorControl.Property = property;
            return editorControl;
		}

        private Style GetCategoryStyle(EditablePropertyCategory category)
        {
            Style result;

            // Cached by category name, null results included. Categories sharing a name therefore
            // share a style, and failed lookups are not retried until ClearCaches.
            if (!_categoryStyleCache.TryGetValue(category.Name, out result))
            {
                if(string.IsNullOrEmpty(category.StyleKey))
                {
                    // Example with prefix "Dark" and category "Layout": the first call tries
                    // "DarkDarkLayout" then "DarkLayout", and the fallback tries "DarkLayout" then
                    // "Layout". The PropertyGroupPanel type style comes last.
                    var controlSpecificStyle = GetStyle(string.IsNullOrEmpty(EditorStylePrefix) ? category.Name : EditorStylePrefix + category.Name)
                        ?? GetStyle(category.Name);
                    var baseStyle = GetStyle(typeof(PropertyGroupPanel));

                    result = controlSpecificStyle ?? baseStyle;
                }
                else
                {
                    // An explicit StyleKey has no fallback.
                    result = GetStyle(category.StyleKey);
                }

                _categoryStyleCache.Add(category.Name, result);
                
            }
            return result;
        }

        private void LoadEditorStyle(EditorAttribute editorAttribute, PropertyEditorControl editor)
        {
            Style editorStyle;
            if (editorAttribute != null)
            {
                // Cached per EditorAttribute by its equality. An explicit Style beats StyleName,
                // which beats the editor's default style key.
                if (!_editorStyleCache.TryGetValue(editorAttribute, out editorStyle))
                {
                    if (editorAttribute.Style != null)
                    {
                        editorStyle = editorAttribute.Style;
                    }
                    else if (editorAttribute.StyleName != null)
                    {
                        editorStyle = GetStyle(editorAttribute.StyleName);
                    }
                    else
                    {
                        editorStyle = GetStyle(editor.GetDefaultStyleKey());
                    }
                    _editorStyleCache.Add(editorAttribute, editorStyle);
                }
            }
            else
            {
                // Without an attribute the cache is per editor runtime type. The default style key
                // is tried first, then the type itself.
                var type = editor.GetType();
                if (!_styleByTypeCache.TryGetValue(type, out editorStyle))
                {
                    var defaultStyleKey = editor.GetDefaultStyleKey();
                    if(editorStyle == null)
                    {
                        editorStyle = GetStyle(defaultStyleKey);
                    }

                    if(editorStyle == null)
                    {
                        editorStyle = GetStyle(type);
                    }

                    _styleByTypeCache.Add(type, editorStyle);
                }
            }

            // Assigned even when no style was found, which sets Style to null.
            editor.Style = editorStyle;
        }

		private Style GetStyle(object key)
		{
			Style style = null;
			var prefix = EditorStylePrefix;
            // With a prefix, the prefixed key is tried first, then the plain key. A string key
            // gets the prefix prepended, and a Type key uses the prefix plus the type's short
            // name.
            if (!string.IsNullOrEmpty(prefix))
            {
                var skey = key as string;
                if (skey != null)
                {
                    style = GetStyleForKey(prefix + skey);
                }
                else
                {
                    var ukey = key as Type;
                    if (ukey != null)
                    {
                        style = GetStyleForKey(prefix + ukey.Name);
                    }
                }
            }
            return style ?? GetStyleForKey(key);
		}

		private Style GetStyleForKey(object key)
		{
			// Searches this control and its visual ancestors, then the application resources.
			return GetStyleForKey(key, this) ?? GetStyleForKey(key, Application.Current.Resources);
		}

		private Style GetStyleForKey(object key, FrameworkElement element)
		{
			var style = GetStyleForKey(key, element.Resources);
			if (style != null)
				return style;

			var parent = VisualTreeHelper.GetParent(element) as FrameworkElement;
			if (parent != null)
				return GetStyleForKey(key, parent);
			return null;
		}

		private Style GetStyleForKey(object key, ResourceDictionary resources)
		{
		    var style = resources[key] as Style;
            if (style != null)
                return style;
            var dictionaries = resources.MergedDictionaries;
            // Merged dictionaries are searched last to first, so a later-merged dictionary wins.
            for (int i = dictionaries.Count - 1; i >= 0; i--)
			{
                style = GetStyleForKey(key, dictionaries[i]);
                if (style != null)
					return style;
			}
			return null;
		}

		/// <summary>
		/// True when the objects disagree or their shared value differs from what the editor shows.
		/// </summary>
		private bool ShouldUpdate(PropertyEditorControl editor)
		{
			var equalValues = true;
			var value = GetObjectsValueInEditor(editor, _loadedObjects, out equalValues);
			return !equalValues || !editor.EqualValues(value, editor.Value);
		}

		private void SetInitialValue(PropertyEditorControl editor, object[] objs)
		{
			editor.Initializing = true;
			editor.ApplyTemplate();
			
			// With no objects the editor keeps its template but gets no value and no visual state.
			if(objs.Length == 0) 
				return;

			editor.ValueSources = new List<object>(objs);
			bool equalValues;
			editor.Value = GetObjectsValueInEditor(editor, objs, out equalValues);
			UpdateEditorVisibility(editor);

            // When all objects share a value, the editor shows ValueSetForAll plus IsDefault or
            // IsNotDefault. When they differ, it shows a blank value in ValueSetForSome if the
            // editor shows differing values, and is collapsed otherwise.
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
            PropertyGroupPanel propertyGroupPanel;
            if (_propertyGroupByNameCache.TryGetValue(category, out propertyGroupPanel))
            {
                return propertyGroupPanel;
            }
            return null;
        }

        private IEnumerable<object> GetAffectedObjects(IEditableProperty property)
        {
            // Lazy: evaluated whenever it is enumerated, against _loadedObjects as it is at that
            // moment.
            if (_loadedObjects == null)
                return Enumerable.Empty<object>();
            return _loadedObjects.Where(property.IsDefinedFor);
        }

		#region Value Modifications
        private void OnVisualControlPropertyChanged(object sender, PropertyChangeEventArgs args)
        {
            PropertyEditorControl editor = (PropertyEditorControl)sender;
            
            // Set before PropertyChanging so handlers can see which objects are about to be
            // written.
            args.AffectedObjects = GetAffectedObjects(editor.Property);
            if (PropertyChanging != null)
            {
                PropertyChanging(editor, args);
            }

            Dictionary<object, object> currentValues;
            if (_loadedObjects != null)
            {
                // NotSetValue is always null, so for merged properties a null new value counts as
                // not set. It rolls every object back to the snapshot taken at BeginEdit instead
                // of writing null.
                if (args.Property.IsNotSetValue(args.NewValue))
                {
                    RestoreOriginalValues(editor);                    
                }
                else
                {
                    // The snapshot is taken before the write so every object can be put back if
                    // SetValues throws part way, whether from conversion, validation or a setter.
                    // The error text and the WithError state stay on the editor.
                    currentValues = GetCurrentValues(editor);
                    try
                    {
                        SetValues(editor, args.NewValue, editor.PropertyEditor.MetadataService);
                        VisualStateManager.GoToState(editor, "WithoutError", true);
                        VisualStateManager.GoToState(editor, "ValueSetForAll", true);
                    }
                    catch (Exception e)
                    {
                        VisualStateManager.GoToState(editor, "WithError", true);
                        editor.ErrorText = e.Message;
                        RestoreValues(editor, currentValues);
                    }
                }
            }

            // Raised in every case: after a successful write, after a failed write that was rolled
            // back, and after a restore of the original values.
            if (PropertyChanged != null)
            {
                PropertyChanged(editor, args);
            }

            var control = sender as PropertyEditorControl;
            if (control != null)
            {
                UpdateEditorVisibility(control);
            }
        }


		/// <summary>
		/// Without IsVisibleFunc this always makes the editor visible, including one that
		/// SetInitialValue collapsed for mixed values.
		/// </summary>
		private void UpdateEditorVisibility(PropertyEditorControl editor)
		{
			var property = editor.Property;
			if (property.IsVisibleFunc != null)
			{
				editor.Visibility = property.IsVisibleFunc(_loadedObjects) ? Visibility.Visible : Visibility.Collapsed;
			}
			else
			{
				editor.Visibility = Visibility.Visible;
			}
		}

        /// <summary>
        /// Conversion and validation both run before any object is written, so a value rejected by
        /// a throwing Validate changes nothing. The default state is judged from the converted
        /// value.
        /// </summary>
        private void SetValues(PropertyEditorControl control, object pValue, IMetadataService metadataService)
        {
	        var value = control.Property.ConvertFrom(pValue, metadataService);
            control.Property.Validate(value, _loadedObjects);
            UpdateDefaultVisualState(control, value);
            foreach (object obj in _loadedObjects)
            {
                control.SetPropertyValue(obj, value);
            }
        }

        private void UpdateDefaultVisualState(PropertyEditorControl control, object value)
        {
			object defaultValue;
			var hasDefaultValue = GetDefaultValue(control, out defaultValue);

			// When there is no single default, the editor is shown as IsDefault. Otherwise the
			// value is compared with the default, and two nulls count as equal.
			if (!hasDefaultValue || (value == null && defaultValue == null) || (value != null && value.Equals(defaultValue)))
            {
                VisualStateManager.GoToState(control, "IsDefault", true);
            }
            else
            {
                VisualStateManager.GoToState(control, "IsNotDefault", true);
            }
        }

        /// <summary>
        /// For merged properties each object is written through the source that defines it.
        /// Otherwise, objects missing from the snapshot are left as they are.
        /// </summary>
        private void RestoreValues(PropertyEditorControl control, Dictionary<object, object> values)
        {
            var property = control.Property;
            var multiple = property as MultipleEditableProperty;
            if (multiple != null)
            {
                multiple.SetValues(_loadedObjects, values, MetadataService);
            }
            else
            {
                foreach (object obj in _loadedObjects)
                {
                    object val;
                    if (values.TryGetValue(obj, out val))
                    {
                        control.SetPropertyValue(obj, val);
                    }
                }
            }
        }

        private void StoreOriginalValues(PropertyEditorControl control)
        {
            Dictionary<object, object> currentValues = GetCurrentValues(control);

            SetOriginalValues(control, currentValues);
        }

        private void RestoreOriginalValues(PropertyEditorControl control)
        {
            var originalValues = GetOriginalValues(control);

            if (originalValues != null)
            {
                RestoreValues(control, originalValues);
            }
        }

        private void ClearOriginalValues(PropertyEditorControl control)
        {
            control.ClearValue(OriginalValuesProperty);
        }

        /// <summary>
        /// The snapshot is keyed by the edited object. For merged properties the values are
        /// converted to the control's expected type, and MultipleEditableProperty.SetValues
        /// converts them back.
        /// </summary>
        private Dictionary<object, object> GetCurrentValues(PropertyEditorControl control)
        {
            Dictionary<object, object> currentValues = new Dictionary<object, object>();
            var property = control.Property;
            var multiple = property as MultipleEditableProperty;
            if (multiple != null)
            {
                multiple.GetValues(_loadedObjects, control.GetControlExpectedType(), MetadataService, currentValues);
            }
            else
            {
                foreach (object obj in _loadedObjects)
                {
                    object val = control.Property.GetValue(obj);
                    property.ConvertTo(val, control.GetControlExpectedType(), MetadataService);
                    currentValues.Add(obj, val);
                }
            }
            return currentValues;
        }
		#endregion //Value Modifications

		#endregion //Load

		#endregion //Private

		#endregion //Methods

		#region Events

		#region Public

		#region ObjectsLoaded

		/// <summary>
		/// Occurs when the objects have been loaded into the editor.
		/// </summary>
		public event EventHandler ObjectsLoaded;
		#endregion //ObjectsLoaded

		#region PropertyChanging

		/// <summary>
		/// Occurs when a value of a property editor control has changed before the actual property/metadata setter/getter is invoked.
		/// </summary>
		public event EventHandler<PropertyChangeEventArgs> PropertyChanging;
		#endregion //PropertyChanging

		#region PropertyChanged

		/// <summary>
		/// Occurs when a value of a property editor control has changed after the actual property/metadata setter/getter is invoked.
		/// </summary>
		public event EventHandler<PropertyChangeEventArgs> PropertyChanged;
		#endregion //PropertyChanged
		#region PropertyEditorControlFocused

		/// <summary>
		/// Occurs when a property editor control receives focus.
		/// </summary>
		public event EventHandler PropertyEditorControlFocused;
		#endregion //PropertyEditorControlFocused

        #region EditorBeginEdit

        /// <summary>
        /// Occurs when the editor starts editting value. 
        /// </summary>
        public event EventHandler<EditingEventArgs> EditorBeginEdit;

        #endregion //EditorBeginEdit
        #region EditorEndEdit

        /// <summary>
        /// Occurs when the editor ends editting value. 
        /// </summary>
        public event EventHandler<EditingEventArgs> EditorEndEdit;
        
        #endregion //EditorEndEdit
        
        #endregion //Public

		#region Private
		private void OnEditorGotFocus(object sender, RoutedEventArgs e)
		{
			if (PropertyEditorControlFocused != null)
			{
				PropertyEditorControlFocused(sender, e);
			}
		}
		#endregion //Private
        #endregion //Events

        #region Nested Types

        #region EditorPositionKey
        /// <summary>
        /// Identifies a grid cell within one category by column, row, column span and category, so
        /// editors naming the same cell share one container. Keys are only built after
        /// LoadEditorPosition has checked that Position is not null.
        /// </summary>
        private struct EditorPositionKey
        {
            private readonly IEditableProperty _property;

            public EditorPositionKey(IEditableProperty property)
            {
                _property = property;
            }

            private GridPosition Position { get { return _property.Position; } }
            private EditablePropertyCategory Category { get { return _property.Category; } }

            #region Equality Operators

            public static bool operator ==(EditorPositionKey x, EditorPositionKey y)
            {
                // This is not fully equal, but it doesn't matter because for multiple use of 2x1 position there should still be one use of 1x1
                // (since we need determine the size of the editor container it must not span multiple containers with different size.)
                return x.Position.Column == y.Position.Column &&
                       x.Position.Row == y.Position.Row &&
                       x.Position.ColumnSpan == y.Position.ColumnSpan &&
                       x.Category == y.Category;
            }

            public static bool operator !=(EditorPositionKey value1, EditorPositionKey value2)
            {
                return !(value1 == value2);
            }

            #endregion //Equality Operators
            #region Base class overrides

            public override bool Equals(object obj)
            {
                return (obj is EditorPositionKey) && ((EditorPositionKey)obj) == this;
            }

            /// <summary>
            /// Uses only members that take part in equality, so keys that compare equal also hash
            /// equal.
            /// </summary>
            public override int GetHashCode()
            {
                var c = Category == null ? string.Empty.GetHashCode() : Category.GetHashCode();
                return Position.Column * 31 ^ Position.Row | Position.ColumnSpan | c;
            }

            #endregion //Base class overrides
        }
        #endregion //EditorPositionKey

        #region MultipleEditableProperty

        private class MultipleEditableProperty : IEditableProperty
        {
            #region Data Members

            private readonly string _name;
            private readonly Type _propertyType;
            private readonly EditorAttribute _editor;
            private readonly bool _isSecondary;
            private readonly string _caption;
            private readonly bool _hasCustomContainer;
            private readonly GridPosition _position;
            private readonly List<IEditableProperty> _properties;
            private readonly DataPropertyEditor _dataPropertyEditor;

            #region Modifiable

            private bool _isBrowsable;
            private bool _hasDefaultValue;
            private object _defaultValue;
            private EditablePropertyCategory _category;
            private string _description;
            private bool? _isEnabled;
            private Func<IEnumerable<object>,bool> _isEnabledFunc;
            private Func<IEnumerable<object>, bool> _isVisibleFunc;
            #endregion //Modifiable

            #endregion //Data Members

            #region Constructor

            public MultipleEditableProperty(IEditableProperty property, DataPropertyEditor dataPropertyEditor)
            {
                _name = property.Name;
                _dataPropertyEditor = dataPropertyEditor;
                _propertyType = property.PropertyType;
                _hasDefaultValue = true;
                _defaultValue = property.DefaultValue;
                // The default is assumed shared until Merge finds a source that differs. The
                // merged property is browsable only if the first source also allows multi-object
                // editing.
                _isBrowsable = property.IsBrowsable && property.BrowsableWhenMultiple;
                _category = property.Category;
                _description = property.Description;
                _editor = property.Editor;
                _isEnabled = property.IsEnabled;
                _isEnabledFunc = property.IsEnabledFunc;
                _isVisibleFunc = property.IsVisibleFunc;
                _isSecondary = property.IsSecondary;
                _caption = property.Caption;
                _position = property.Position;
                _hasCustomContainer = property.HasCustomContainer;

                _properties = new List<IEditableProperty> { property };
            }
            #endregion //Constructor

            #region Private

            public bool Valid
            {
                get { return _properties.Count > 0; }
            }

            public int Count
            {
                get { return _properties.Count; }
            }

			
			#endregion //Private

            #region IEditableProperty Members

			public string Name
			{
                get { return _name; }
			}

			/// <summary>
			/// Returns the union of all sources' dependencies without duplicates. It is an empty
			/// array rather than null when there are none.
			/// </summary>
			public string[] PropertyDependendcies
			{
				get
				{
					var names = new HashSet<string>();
					for (int i = 0; i < _properties.Count; i++)
                    {
						var depends = _properties[i].PropertyDependendcies;
						if(depends != null)
                        {
							for (int j = 0; j < depends.Length; j++)
                            {
								names.Add(depends[j]);
                            }
                        }
                    }
					return names.ToArray();
				}
			}


			public Type PropertyType
			{
                get { return _propertyType; }
			}


			public Type DeclaringType
			{
				get { return null; }
			}

		    public string PropertyEditorKey
		    {
		        get
		        {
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
		        get { return _properties.Any(x => x.UpdatesMultipleProperties); }
		    }

		    public Func<IEnumerable<object>, bool> IsEnabledFunc
			{
                get { return _isEnabledFunc; }
			}

			public Func<IEnumerable<object>, bool> IsVisibleFunc
			{
                get { return _isVisibleFunc; }
			}

			public bool IsSecondary
			{
                get { return _isSecondary; }
			}

			public string Caption
			{
                get { return _caption; }
			}

		    public bool BrowsableWhenMultiple
		    {
		        get { return true; }
		    }


			/// <summary>
			/// True when any merged source defines the property for obj, as GetProperty finds the
			/// source that edits it.
			/// </summary>
			public bool IsDefinedFor(object obj)
			{
				for (int i = 0; i < _properties.Count; i++)
				{
					if(_properties[i].IsDefinedFor(obj))
						return true;
				}

				return false;
			}

            public bool IsNotSetValue(object obj)
            {
                return obj == NotSetValue;
            }

		    /// <summary>
		    /// Conversion uses the first source only; Merge keeps only sources with the same type
		    /// and editor. With no sources the value passes through unchanged.
		    /// </summary>
		    public object ConvertTo(object propertyValue, Type type, IMetadataService metadataService)
			{
				if(_properties.Count == 0)
					return propertyValue;

				return _properties[0].ConvertTo(propertyValue, type, metadataService);
			}

			public object ConvertFrom(object value, IMetadataService metadataService)
			{
				if (_properties.Count == 0)
					return value;

				return _properties[0].ConvertFrom(value, metadataService);
			}

			/// <summary>
			/// Every source validates the value, and the first one that throws rejects it for all
			/// objects.
			/// </summary>
			public void Validate(object value, IEnumerable<object> objects)
			{
				for (int i = 0; i < _properties.Count; i++)
				{
					_properties[i].Validate(value, objects);
				}
			}

			public object GetValue(object obj)
			{
                bool hasCommonValue;
                return GetValue(new[] { obj }, out hasCommonValue);
            }

            /// <summary>
            /// Objects with no source defining the property get no entry, so RestoreValues leaves
            /// them untouched.
            /// </summary>
            public void GetValues(object[] objs, Type expectedType, IMetadataService metadata, Dictionary<object, object> values)
            {
                int lastProperty=0;
                for (int i = 0; i < objs.Length; i++)
                {
                    var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    if (property != null)
                    {
                        var value = property.GetValue(obj);
                        var converted = property.ConvertTo(value, expectedType, metadata);
                        values.Add(obj, converted);
                    }
                }
            }


            public void SetValue(object obj, object value)
			{
				SetValues(new[] { obj }, value);
			}

            public void AddExtraAttribute(Attribute attribute)
            {
            }

            public void ClearExtraAttributes()
            {
            }

            public void SetValues(object[] objs, Dictionary<object, object> values, IMetadataService metadata)
            {
                int lastProperty = 0;
                for (int i = 0; i < objs.Length; i++)
                {
                    object obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    object value;
                    if (property != null && values.TryGetValue(obj, out value))
                    {
                        //Need to convert back since the value is raw value of the property and SetValues expects the editor's value.
                        var converted = property.ConvertTo(value, property.PropertyType, metadata);
                        property.SetValue(obj, converted);
                    }
                }
			}

			#endregion //IEditableProperty Members

			#region Private

			public void Merge(IEditableProperty property)
			{
                if(!Valid)
                {
                    return;
                }

				// A mismatch in name, type, secondary level or caption empties the source list and
				// makes the property invalid. Later Merge calls then return early, and
				// PruneMergedProperties drops it.
				if(_name != property.Name ||
					_propertyType != property.PropertyType ||
					_isSecondary != property.IsSecondary ||
					_caption != property.Caption)
				{
					_properties.Clear();
					return;
				}

                // Two editors count as the same when both are null, the same reference, or equal
                // by EditorAttribute.Equals. Any other pair invalidates the property.
                if (_editor != property.Editor && (_editor == null || property.Editor == null || !_editor.Equals(property.Editor)))
				{
					_properties.Clear();
					return;
				}

				// Differing defaults clear HasDefaultValue, and GetDefaultValue then returns false
				// for this property.
				if (_defaultValue != property.DefaultValue && (_defaultValue == null || !_defaultValue.Equals(property.DefaultValue)))
				{
					_hasDefaultValue = false;
					_defaultValue = false;
				}

				if (!property.IsBrowsable || !property.BrowsableWhenMultiple)
				{
					_isBrowsable = false;
				}

                // Differing descriptions blank the text. Load only sets HelpText from a non-empty
                // description, so the merged editor shows none.
                if(_description != property.Description)
                {
                    _description = string.Empty;
                }
			
				// When the sources disagree on a fixed enabled state, the merged editor is
				// disabled.
				if (_isEnabled != property.IsEnabled)
				{
					_isEnabled = false;
				}

				// Delegates compare by target and method; disagreeing functions are dropped.
				// IsVisibleFunc, category and position always keep the first source's values.
				if (_isEnabledFunc != property.IsEnabledFunc)
				{
					_isEnabledFunc = null;
				}

				// Each accepted merge adds one source, so Count tells how many objects contributed
				// this property. PruneMergedProperties compares it with mergeCount.
				_properties.Add(property);
			}

			private object GetValue(object[] objs, out bool hasCommaonValue)
			{
				bool first = true;
				object value = null;
			    int lastProperty=0;
				for (int i = 0; i < objs.Length; i++)
				{
					var obj = objs[i];
                    var property = this.GetProperty(obj, ref lastProperty);
                    if(property != null)
                    {
                        var newValue = property.GetValue(obj);
                        if (first)
                        {
                            value = newValue;
                            first = false;
                        }
                        else if (!ReferenceEquals(value, newValue))
                        {
                            if (value == null || !value.Equals(newValue))
                            {
                                hasCommaonValue = false;
                                return null;
                            }
                        }
                    }
				}

				hasCommaonValue = true;
				return value;
			}

			/// <summary>
			/// Searches from the index that matched the previous object and wraps around, so a run
			/// of objects of the same kind matches on the first test. Returns null when no source
			/// defines the property for obj, and callers then skip that object.
			/// </summary>
			private IEditableProperty GetProperty(object obj, ref int lastProperty)
			{
                //Cyclic search starting at the last found property to avoid allocations.
                for (int i = lastProperty; i < _properties.Count; i++)
                {
                    var editableProperty = _properties[i];
                    if (editableProperty.IsDefinedFor(obj))
					{
                        lastProperty = i;
                        return editableProperty;
                    }
                }

                for (int i = 0; i < lastProperty; i++)
				{
                    var editableProperty = _properties[i];
                    if (editableProperty.IsDefinedFor(obj))
                    {
                        lastProperty = i;
                        return editableProperty;
                    }
                }
                return null;
            }

			private void SetValues(object[] objs, object value)
			{
			    int lastProperty = 0;
				for (int i = 0; i < objs.Length; i++)
				{
					var obj = objs[i];
                    var property = GetProperty(obj, ref lastProperty);
                    if (property != null)
                    {
                        property.SetValue(obj, value);
				}
			}
			}



			#endregion //Private
		}
        #endregion //MultipleEditableProperty

        #endregion //Nested Types

    }
}

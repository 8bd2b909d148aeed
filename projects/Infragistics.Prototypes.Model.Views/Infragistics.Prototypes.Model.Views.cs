using System;
using Infragistics;
using System.Windows;
using Infragistics.UX;
using Infragistics.Models.Presentation;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using System.CodeDom.Compiler;

namespace Infragistics.Prototypes.Model.Views
{
	/// <summary>
	/// Defines the mapping between the a DataObject instance to a control visualization.
	/// </summary>
	/// <remarks>Once a View is loaded, each DataObject is visited and added to the controlMap for easy lookup later.</remarks>
	public class ControlMap
	{
		private readonly IBindScope _bindScope;
		private Dictionary<string, object> _elementById;
		private Dictionary<DataObject, object> _sceneObjectBySource;
		private ControlMapVisitor _visitor;

		public ControlMap(IBindScope bindScope)
		{
			_bindScope = bindScope;

			if (_bindScope.Control != _bindScope.Root)
				this.Attach(_bindScope.Control);

			this.Load(_bindScope.Root);
		}

		public static ISceneInstance GetOwnerScene(ViewElement element, bool throwExceptionIfNotFound = false)
		{
			var or = GetOwnerObject(element);
			if (or != null)
				return or.Scene;

			if (throwExceptionIfNotFound)
				throw new ArgumentException(EX.OwnerSceneCannotBeFound);

			return null;
		}

		public static ISceneInstance GetOwnerScene(ViewElement element, Command command, bool throwExceptionIfNotFound = false)
		{
			if (command != null)
			{
				var or = GetOwnerObject(command);
				if (or != null)
					return or.Scene;
			}

			return GetOwnerScene(element, throwExceptionIfNotFound);
		}

		public static T ToSourceObject<T>(T sceneObject) where T : DataObject
		{
			return GetSceneMapping(sceneObject);
		}

		public static T GetSceneMapping<T>(T sceneObject) where T : DataObject
		{
			var or = GetOwnerObject(sceneObject);
			if (or == null)
				return null;

			return or.Source == null ? null : (T)or.Source;
		}

		internal static void AddSceneMapping(ISceneInstance sceneInstance, DataObject source, DataObject obj)
		{
			SceneObjectOwner or = GetOwnerObject(source);
			if (or != null)
			{
				ControlMapInternals.SetOwnerObject(obj, or);
			}
			else
			{
				ControlMapInternals.SetOwnerObject(obj, new SceneObjectOwner
				{
					Source = source,
					Scene = sceneInstance
				});
			}
		}

		internal static void MapInstanceToSource(IKeyFrameInstance keyFrameInstance, DataObject source, DataObject target)
		{
			// The owner is stored as a weak extension property on the target. Calling this again
			// replaces the earlier owner.
			ControlMapInternals.SetOwnerObject(target, new SceneObjectOwner { Source = source, KeyFrame = keyFrameInstance, Scene = keyFrameInstance == null ? null : keyFrameInstance.SceneInstance });
		}

		internal void Load(DataObject content)
		{
			if (_visitor == null)
				_visitor = new ControlMapVisitor(this);

			_visitor.AttachTree(content);
		}

		/// <summary>
		/// Detaches the scope's tree and forgets the ids, for scopes that live shorter than their elements.
		/// </summary>
		public void Dispose()
		{
			if (_visitor != null)
				_visitor.DetachTree(_bindScope.Root);
			if (_elementById != null)
				_elementById.Clear();
		}

		internal ViewElement Get(string id, bool throwIfNotFound)
		{
			return GetInternal(id, _elementById) as ViewElement;
		}

		internal DataObject GetSceneObjectBySource(DataObject target, bool throwIfNotFound)
		{
			return GetInternal(target, _sceneObjectBySource);
		}

		internal bool HasSceneObjectMapping(DataObject target)
		{
			return _sceneObjectBySource != null && _sceneObjectBySource.ContainsKey(target);
		}

		static SceneObjectOwner GetOwnerObject(DataObject obj)
		{
			return ControlMapInternals.GetOwnerObject(obj);
		}

		static void AddInternal<TKey>(TKey key, DataObject obj, ref Dictionary<TKey, object> mappings)
		{
			if (mappings == null)
			{
				mappings = new Dictionary<TKey, object>();
			}

			object value;
			if (!mappings.TryGetValue(key, out value))
			{
				mappings.Add(key, obj);
			}
			else
			{
				throw new ArgumentException(SR.DuplicateControl(key));
			}
		}

		static void RemoveInternal<TKey>(TKey key, Dictionary<TKey, object> mappings)
		{
			if (mappings != null && mappings.Remove(key))
				return;

			throw DataContract.RaiseInvalidOperationException("Control with key {0} not found", key);
		}

		static DataObject GetInternal<TKey>(TKey key, Dictionary<TKey, object> mappings)
		{
			object obj;
			if (mappings != null && mappings.TryGetValue(key, out obj))
			{
				var ele = obj as DataObject;
				if (ele != null)
					return ele;
			}
			return null;
		}

		void Attach(DataObject obj)
		{
			obj.PropertyChanged += this.OnPropertyChanged;
			obj.CollectionCreated += this.OnCollectionCreated;

			var col = obj as IDataCollection;
			if (col != null)
			{
				col.CollectionChanged += this.OnCollectionChanged;
			}

			var modelElement = obj as ViewElement;
			if (modelElement != null && !String.IsNullOrEmpty(modelElement.Id))
			{
				AddInternal(modelElement.Id, modelElement, ref _elementById);
			}

            SceneObjectOwner or = ControlMapInternals.GetOwnerObject(obj);
			if (or != null)
			{
				AddInternal(or.Source, obj, ref _sceneObjectBySource);
			}
		}

		void Detach(DataObject obj)
		{
			obj.PropertyChanged -= this.OnPropertyChanged;
			obj.CollectionCreated -= this.OnCollectionCreated;

			var col = obj as IDataCollection;
			if (col != null)
			{
				col.CollectionChanged -= this.OnCollectionChanged;
			}

			var modelElement = obj as ViewElement;
			if (modelElement != null && !String.IsNullOrEmpty(modelElement.Id))
			{
				RemoveInternal(modelElement.Id, _elementById);
			}

            SceneObjectOwner or = ControlMapInternals.GetOwnerObject(obj);
			if (or != null)
			{
				RemoveInternal(or.Source, _sceneObjectBySource);
			}
		}

		void OnPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property.IsCalculated || e.Property == SharedControl.InstanceProperty)
				return;

			if (e.Property == ControlMapInternals.OwnerObjectExtensionProperty)
			{
				var oldOwner = (SceneObjectOwner)e.OldValue;
				if (oldOwner != null)
					RemoveInternal(oldOwner.Source, _sceneObjectBySource);

				var newOwner = (SceneObjectOwner)e.NewValue;
				if (newOwner != null)
					AddInternal(newOwner.Source, (DataObject)sender, ref _sceneObjectBySource);
			}
			else if (e.Property == ViewElement.IdProperty)
			{
				var modelElement = (ViewElement)sender;

				var oldId = (string)e.OldValue;
				if (!String.IsNullOrEmpty(oldId))
					RemoveInternal(oldId, _elementById);

				var id = modelElement.Id;
				if (!String.IsNullOrEmpty(id))
					AddInternal(id, modelElement, ref _elementById);
			}
			else if (!e.Property.IsWeak)
			{
				// if this value is a binding, don't track changes in the detail
				var source = (DataObject)sender;
				if (DataBinding.HasBindingValue(source, e.Property))
					return;

				// detach previous
				var oldDataObject = e.OldValue as DataObject;
				if (oldDataObject != null)
					_visitor.DetachTree(oldDataObject);

				// attach new
				var newDataObject = e.NewValue as DataObject;
				if (newDataObject != null)
					_visitor.AttachTree(newDataObject);
			}
		}

		void OnCollectionCreated(object sender, DataCollectionCreatedEventArgs e)
		{
			Attach((DataObject)e.Collection);
		}

		void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			var col = sender as IDataCollection;
			if (col != null)
			{
				if (DataBinding.HasBindingValue(col.OwnerObject, col.OwnerProperty))
				{
					HashSet<object> newItems = null;
					if (e.NewItems.Length > 40)
						newItems = new HashSet<object>(e.NewItems);

					for (int i=0; i<col.Count; i++)
					{
						var newObj = col[i] as DataObject;
						if (newObj != null)
						{
							if (e.NewItems.Length == 0 || (newItems != null 
								&& !newItems.Contains(newObj))
								|| Array.IndexOf(e.NewItems, newObj) == -1)
							{
								_visitor.DetachTree(newObj);
							}
						}
					}
					Detach((DataObject)col);
				}
				else
				{
					// detach previous
					for (int i = 0; i < e.OldItems.Length; i++)
					{
						var obj = e.OldItems[i] as DataObject;
						if (obj != null)
							_visitor.DetachTree(obj);
					}

					// attach new
					for (int i = 0; i < e.NewItems.Length; i++)
					{
						var obj = e.NewItems[i] as DataObject;
						if (obj != null)
							_visitor.AttachTree(obj);
					}
				}
			}
		}

		class ControlMapVisitor : DataObjectVisitorBase
		{
			readonly ControlMap _controlMap;

			DataObject _parent;
			bool _attaching;

			public ControlMapVisitor(ControlMap controlMap)
			{
				_controlMap = controlMap;
			}

			public void AttachTree(DataObject obj)
			{
				_attaching = true;
				this.Visit(obj);
			}

			public void DetachTree(DataObject obj)
			{
				_attaching = false;
				this.Visit(obj);
			}

			protected override void VisitDataObject(DataProperty property, DataObject obj)
			{
				if (property != null)
				{
					if (property.IsWeak)
						return;

					if (property == SharedControl.InstanceProperty)
						return;

					// if this is a binding, ignore any expanded binding view structures
					if (DataBinding.HasBindingValue(_parent, property))
						return;
				}

				var viewChild = obj as View;

				// if this view is from another BindScope, it should be managed by another
				// controlmap.
				if (viewChild != null)
				{
					var bindScope = DataBindingResolver.GetBindScope(viewChild, false);
					if (bindScope != null && bindScope != _controlMap._bindScope)
						return;
				}
				
				if (viewChild != null || 
						obj is ViewElement || 
						obj is IDataCollection ||
						obj is Command ||
						obj is CommandCondition
						)
				{
					if (_attaching)
						_controlMap.Attach(obj);
					else
						_controlMap.Detach(obj);
				}
				else
				{
					// only add mappings to view elements
					return;
				}

				var parentRestore = _parent;
				_parent = obj;
				base.VisitDataObject(property, obj);
				_parent = parentRestore;
			}
		}
	}
}

namespace Infragistics.Prototypes.Model.Views
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	static class ControlMapInternals
	{
		// Methods
		public static SceneObjectOwner GetOwnerObject(DataObject obj)
		{
			return (SceneObjectOwner)ControlMapInternals.OwnerObjectExtensionProperty.GetValue(obj);
		}

		public static void SetOwnerObject(DataObject obj, SceneObjectOwner value)
		{
			ControlMapInternals.OwnerObjectExtensionProperty.SetValue(obj, value);
		}

		private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
		{
			collection.Capacity = 1;
			collection.Add(ControlMapInternals.OwnerObjectExtensionProperty);
		}

		// Fields
		public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views", "ControlMapInternals", DataTypeKind.Object, typeof(ControlMapInternals), typeof(DataObject), null, new Func<DataType, object>(DataObjectImpl.ThrowCreateInstanceNotSupported), new Action<DataType, DataCollection<DataMember>>(ControlMapInternals.LoadTypeMembers), null);
		public static readonly DataProperty OwnerObjectExtensionProperty = DataProperty.Create(ControlMapInternals.DataTypeInstance, "OwnerObject", typeof(SceneObjectOwner), (object)null, (DataPropertyFlags)4621);
	}
}

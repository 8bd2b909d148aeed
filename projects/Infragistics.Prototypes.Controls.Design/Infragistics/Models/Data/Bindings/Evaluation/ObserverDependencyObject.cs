/*
 * Watches dependency properties of one DependencyObject and reports their changes by name.
 * RegisterDependency resolves a member name to a public static "<name>Property" field on the
 * object's type or on an attached-property owner. When such a field is found, a hidden
 * ObserverElement binds a per-name callback property to that member, and each change of the
 * callback runs NotifyPropertyChanged for the name. Names without such a field fall back to the
 * base class. Resolved properties are cached per type, and callback properties per name, in static
 * dictionaries under locks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Reflection;
using System.Windows.Data;

namespace Infragistics.Models.Data.Bindings.Evaluation
{
	internal sealed class ObserverDependencyObject : ObserverObject
	{
		#region private class ObserverDependencyObjectFactory

		private class ObserverDependencyObjectFactory : IObserverObjectFactory
		{
			/// <summary>
			/// Yields an observer only for DependencyObject instances and null for anything else.
			/// </summary>
			public IEvaluationObserver GetObserverObject( object obj )
			{
				DependencyObject dep = obj as DependencyObject;
				if ( null != dep )
					return new ObserverDependencyObject( dep );

				return null;
			}
		}

		#endregion

		#region private class DependencyObjectTypeInfo

		/// <summary>
		/// Caches property lookups for one type; GetTypeInfo shares a single instance per Type
		/// across all observers.
		/// </summary>
		private class DependencyObjectTypeInfo
		{
			private readonly Type _type;
			private readonly Dictionary<string, DependencyProperty> _dependencyPropertiesCache;

			public DependencyObjectTypeInfo( Type type )
			{
				_type = type;
				_dependencyPropertiesCache = new Dictionary<string, DependencyProperty>();
			}

			public DependencyProperty GetDependencyProperty( string name )
			{
				lock ( this )
				{
					DependencyProperty property;
					if ( _dependencyPropertiesCache.TryGetValue( name, out property ) )
						return property;

					// Looks for a public static field named after the member plus "Property",
					// including fields inherited from base types; for Width it reads
					// WidthProperty.
					FieldInfo field = _type.GetField( name + "Property", BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetField );
					property = ( null != field && field.FieldType == typeof( DependencyProperty ) ) ? field.GetValue( null ) as DependencyProperty : null;
					// Misses are cached as null too, so a name with no dependency property costs
					// one reflection lookup per type, not one per call.
					_dependencyPropertiesCache.Add( name, property );
					return property;
				}
			}
		}

		#endregion

		#region PropertyCallback structure definition

		/// <summary>
		/// A mutable struct kept in an array and always changed through an array element, as in
		/// _callbacks[i].Register, so the stored slot is updated rather than a copy.
		/// </summary>
		private struct PropertyCallback
		{
			private DependencyProperty _callbackProperty;
			private DependencyProperty _property;
			private string _propertyName;

			public DependencyProperty CallbackProperty
			{
				get { return _callbackProperty; }
			}

			public DependencyProperty Property
			{
				get { return _property; }
			}

			public string PropertyName
			{
				get { return _propertyName; }
			}

			public bool IsRegistered
			{
				get { return _propertyName != null; }
			}

			public void Set( DependencyProperty property, DependencyProperty callbackProperty )
			{
				_property = property;
				_callbackProperty = callbackProperty;
			}

			public void Register( string propertyName )
			{
				_propertyName = propertyName;
			}

			public void Unregister()
			{
				_propertyName = null;
			}
		}

		#endregion

		#region ObserverElement class definition

		internal class ObserverElement : FrameworkElement
		{
			public static readonly DependencyProperty ObserverInstanceProperty =
				DependencyProperty.RegisterAttached( "ObserverInstance", typeof( ObserverDependencyObject ), typeof( ObserverElement ), null );

			/// <summary>
			/// One callback property per name, shared by every ObserverElement, because registering
			/// a second dependency property with the same name on the same owner type throws.
			/// </summary>
			private static readonly Dictionary<string, DependencyProperty> _DependencyProperties = new Dictionary<string, DependencyProperty>();

			private readonly ObserverDependencyObject _observerObject;
			/// <summary>
			/// Used slots sit at the front; the first slot whose Property is null ends the used
			/// range.
			/// </summary>
			private PropertyCallback[] _callbacks;

			public ObserverElement( ObserverDependencyObject observerObject )
			{
				_observerObject = observerObject;
			}

			public static ObserverDependencyObject GetObserverInstance( DependencyObject obj )
			{
				return (ObserverDependencyObject)obj.GetValue( ObserverInstanceProperty );
			}

			public static void SetObserverInstance( DependencyObject element, ObserverDependencyObject value )
			{
				element.SetValue( ObserverInstanceProperty, value );
			}

			public void RegisterPropertyChangedBinding( string propertyName, DependencyProperty property )
			{
				int insertIndex;
				bool registered;
				if ( IsCallbackDefined( property, out insertIndex, out registered ) )
				{
					// An existing slot that is already bound is left alone; an existing but
					// unregistered slot falls through and is bound again.
					if ( registered )
						return;
				}
				else
				{
					CreateCallback( propertyName, property, insertIndex );
				}

				Binding binding = new Binding( propertyName );
				binding.Source = _observerObject._obj;
				binding.Mode = BindingMode.TwoWay;
				// SetBinding runs before Register, so a change raised while the binding attaches
				// finds no name in the slot and is not reported.
				SetBinding( _callbacks[insertIndex].CallbackProperty, binding );

				_callbacks[insertIndex].Register( propertyName );
			}

			public void UnregisterPropertyChangedBindings()
			{
				if ( _callbacks != null )
				{
					for ( int i = 0; i < _callbacks.Length; ++i )
					{
						DependencyProperty property = _callbacks[i].Property;
						if ( property == null )
							break;

						string propertyName = _callbacks[i].PropertyName;
						// Only names the base class no longer depends on are released. Unregister
						// runs before ClearValue, so the change caused by clearing is not
						// reported, and the slot keeps its properties for reuse.
						if ( propertyName != null && _observerObject.HasDependency( propertyName ) == false )
						{
							_callbacks[i].Unregister();
							ClearValue( _callbacks[i].CallbackProperty );
						}
					}
				}
			}

			private static void OnPropertyChanged( DependencyObject d, DependencyPropertyChangedEventArgs e )
			{
				( (ObserverElement)d ).ApplyPropertyChanged( e.Property );
			}

			/// <summary>
			/// Returns true with the index of the slot holding the property; otherwise false with
			/// the first free index, which is 0 when there is no array and the array length when
			/// every slot is used.
			/// </summary>
			private bool IsCallbackDefined( DependencyProperty property, out int insertIndex, out bool registered )
			{
				if ( _callbacks == null )
				{
					insertIndex = 0;
					registered = false;
					return false;
				}

				for ( int i = 0; i < _callbacks.Length; ++i )
				{
					DependencyProperty callbackProperty = _callbacks[i].Property;
					if ( callbackProperty == property )
					{
						insertIndex = i;
						registered = _callbacks[i].IsRegistered;
						return true;
					}

					if ( callbackProperty == null )
					{
						insertIndex = i;
						registered = false;
						return false;
					}
				}

				insertIndex = _callbacks.Length;
				registered = false;
				return false;
			}

			private void CreateCallback( string propertyName, DependencyProperty property, int insertIndex )
			{
				// expand the callback array is the insert index is the last one
				if ( _callbacks == null )
					_callbacks = new PropertyCallback[2];
				else if ( insertIndex == _callbacks.Length )
				{
					// With 2 slots used and a third property, insertIndex is 2, equal to the
					// length, so a 4-slot array receives the 2 old slots.
					PropertyCallback[] newCallbacks = new PropertyCallback[_callbacks.Length * 2];
					Array.Copy( _callbacks, 0, newCallbacks, 0, _callbacks.Length );
					_callbacks = newCallbacks;
				}

				// lookup/register the callback property
				DependencyProperty callbackProperty;
				lock ( _DependencyProperties )
				{
					if ( _DependencyProperties.TryGetValue( propertyName, out callbackProperty ) == false )
					{
						callbackProperty = DependencyProperty.Register( propertyName, typeof( object ), typeof( ObserverElement ), new PropertyMetadata( OnPropertyChanged ) );
						_DependencyProperties.Add( propertyName, callbackProperty );
					}
				}

				_callbacks[insertIndex].Set( property, callbackProperty );
			}

			private void ApplyPropertyChanged( DependencyProperty property )
			{
				if ( _callbacks != null )
				{
					for ( int i = 0; i < _callbacks.Length; ++i )
					{
						if ( _callbacks[i].CallbackProperty == property )
						{
							string propertyName = _callbacks[i].PropertyName;
							// A matching slot without a name has been unregistered, so its change
							// is ignored.
							if ( propertyName == null )
								break;

							_observerObject.NotifyPropertyChanged( propertyName );
							break;
						}
					}
				}
			}
		}

		#endregion

		private readonly DependencyObject _obj;
		private DependencyObjectTypeInfo _typeInfo;
		private ObserverElement _observerElement;

		private static readonly Dictionary<Type, DependencyObjectTypeInfo> _TypeInfoCache = new Dictionary<Type, DependencyObjectTypeInfo>();

		public ObserverDependencyObject( DependencyObject obj )
		{
			_obj = obj;
		}

		public static IObserverObjectFactory GetFactory()
		{
			return new ObserverDependencyObjectFactory();
		}

		public static ObserverDependencyObject GetObserver( DependencyObject obj )
		{
			// Keeps one observer per object by storing it in the ObserverInstance attached
			// property on the object itself and reusing it on later calls.
			ObserverDependencyObject observer = ObserverElement.GetObserverInstance( obj );
			if ( observer == null )
			{
				observer = new ObserverDependencyObject( obj );
				ObserverElement.SetObserverInstance( obj, observer );
			}

			return observer;
		}

		public override bool RegisterDependency( object obj, Type extensionPropertyOwner, string memberName, IEvaluationSource source )
		{
			// With no attached-property owner the member is looked up on the object's runtime
			// type; otherwise it is looked up on the owner type.
			DependencyProperty property = GetDependencyProperty( ( extensionPropertyOwner == null ) ? obj.GetType() : extensionPropertyOwner, memberName );
			if ( property != null )
			{
				RegisterDependencyPropertyCallback( memberName, property );
				RegisterSourceDependency( memberName, source );
				return true;
			}
			else
				return base.RegisterDependency( obj, extensionPropertyOwner, memberName, source );
		}

		protected override void UnregisterDependencies()
		{
			UnregisterDependencyPropertyCallbacks();
		}

		private static DependencyObjectTypeInfo GetTypeInfo( Type type )
		{
			lock ( _TypeInfoCache )
			{
				DependencyObjectTypeInfo typeInfo;
				if ( _TypeInfoCache.TryGetValue( type, out typeInfo ) )
					return typeInfo;

				typeInfo = new DependencyObjectTypeInfo( type );
				_TypeInfoCache.Add( type, typeInfo );
				return typeInfo;
			}
		}

		private DependencyProperty GetDependencyProperty( Type propertyOwner, string propertyName )
		{
			// Lookups for the observed object's own type are held in _typeInfo, which skips the
			// locked shared cache after the first call; other owner types go through the cache
			// each time.
			if ( propertyOwner != _obj.GetType() )
				return GetTypeInfo( propertyOwner ).GetDependencyProperty( propertyName );

			if ( _typeInfo == null )
				_typeInfo = GetTypeInfo( propertyOwner );

			return _typeInfo.GetDependencyProperty( propertyName );
		}

		private void RegisterDependencyPropertyCallback( string propertyName, DependencyProperty property )
		{
			if ( _observerElement == null )
				_observerElement = new ObserverElement( this );

			_observerElement.RegisterPropertyChangedBinding( propertyName, property );
		}

		private void UnregisterDependencyPropertyCallbacks()
		{
			if ( _observerElement != null )
				_observerElement.UnregisterPropertyChangedBindings();
		}
	}
}

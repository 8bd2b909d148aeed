/*
 * Extension helpers for walking the visual tree with VisualTreeHelper: upward searches for
 * ancestors, downward searches for named or typed children, and visibility and focus checks.
 * ValidateAll walks every descendant and uses EnumFields to push bound values back to their
 * sources. EnumFields calls IsOwnedByType for each DependencyProperty it finds, and IsOwnedByType
 * answers by reflection. It keeps its results in two static dictionaries, which are guarded by a
 * lock on _ownerCache.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;

namespace CALTADEX.GUI
{
	public static class DependencyObjectHelper
	{
		/// <summary>
		/// Recursive upward search. The element itself is never tested, only its ancestors. It
		/// returns the first ancestor the predicate accepts, or null once an element has no visual
		/// parent.
		/// </summary>
		public static object FindParent(this DependencyObject obj, Predicate<object> where)
		{
			DependencyObject Parent = VisualTreeHelper.GetParent(obj);

			if (Parent == null || where(Parent))
				return Parent;

			return Parent.FindParent(where);
		}

		/// <summary>
		/// Returns the nearest ancestor that is a T, or null. Casting null to a reference type does
		/// not throw.
		/// </summary>
		public static T FindParentOfType<T>(this DependencyObject obj) where T : class
		{
			return (T)obj.FindParent(x => x is T);
		}

        /// <summary>
        /// True when the focused element is Element itself or lies somewhere below it in the visual
        /// tree. False when nothing has focus.
        /// </summary>
        public static bool IsFocused(this FrameworkElement Element)
        {
            DependencyObject Obj = System.Windows.Input.FocusManager.GetFocusedElement() as DependencyObject;
            if (Element == Obj) return true;
            if (Obj == null || Obj.FindParent(x=>x==Element)==null) return false;
            return true;
        }

		/// <summary>
		/// Функция возвращает первый дочерний объект-наследник FrameworkElement с указанным именем
		/// </summary>
		/// <param name="Root">Корневой элемент для поиска</param>
		/// <param name="Name">Имя элемента</param>
		/// <returns>Найденный элемент</returns>
		public static T GetChildren<T>(this FrameworkElement Root, string Name) where T : FrameworkElement
		{
			if (Root == null)
				return default(T);
			
			int count = VisualTreeHelper.GetChildrenCount(Root);
			for (int i = 0; i < count; i++)
			{
				DependencyObject child = VisualTreeHelper.GetChild(Root, i);
				// Depth-first, pre-order search. A matching child wins before its own subtree is
				// searched, and the first match stops the whole search.
				if ((child is T) && (child as T).Name == Name)
					return child as T;
				else if (child is FrameworkElement)
				{
					T v2 = GetChildren<T>(child as FrameworkElement, Name);
					if (v2 != null)
						return v2;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Collects every matching descendant in depth-first order. It returns null only when ele
		/// is null, and the recursive calls always receive a non-null FrameworkElement.
		/// </summary>
		public static List<T> AllChildren<T>(this FrameworkElement ele, Func<DependencyObject, bool> whereFunc = null) where T : class
		{
			if (ele == null)
				return null;

			List<T> list = new List<T>();
			int count = VisualTreeHelper.GetChildrenCount(ele);
			for (int i = 0; i < count; ++i)
			{
				DependencyObject child = VisualTreeHelper.GetChild(ele, i);
				// A child rejected by whereFunc is skipped together with its whole subtree, not
				// just left out of the result.
				if (whereFunc != null && !whereFunc(child))
					continue;

				if (child is T)
					list.Add(child as T);

				if (!(child is FrameworkElement))
					continue;

				list.AddRange(AllChildren<T>(child as FrameworkElement, whereFunc));
			}

			return list;
		}

		/// <summary>
		/// Функция возвращает первый дочерний объект-наследник FrameworkElement указанного типа
		/// </summary>
		/// <typeparam name="T">Тип возвращаемого объекта</typeparam>
		/// <param name="ele">Элемент для поиска</param>
		/// <returns>Найденный элемент</returns>
		public static T FindChildOfType<T> (this FrameworkElement ele) where T : class 
		{
			if (ele == null)
				return default(T);

			// Unlike GetChildren, this looks only at direct children and does not recurse.
			int count = VisualTreeHelper.GetChildrenCount(ele);
			for (int i = 0; i < count; ++i)
			{
				DependencyObject child = VisualTreeHelper.GetChild(ele, i);
				if (child is T)
					return child as T;
			}

			return default(T);
		}

		/// <summary>
		/// Direct children only, in child-index order. It returns an empty list when nothing
		/// matches.
		/// </summary>
		public static List<T> FindChildren<T>(this FrameworkElement ele) where T : class
		{
			if (ele == null)
				return null;

			List<T> list = new List<T>();
			int count = VisualTreeHelper.GetChildrenCount(ele);
			for (int i = 0; i < count; ++i)
			{
				DependencyObject child = VisualTreeHelper.GetChild(ele, i);
				if (child is T)
					list.Add(child as T);
			}

			return list;
		}

		/// <summary>
		/// Walks from type t up to DependencyObject. At each level it reads the public static
		/// DependencyProperty fields, and for those IsOwnedByType accepts for the element's type it
		/// calls UpdateSource, writing the current target value back to the bound source.
		/// </summary>
		private static void EnumFields(FrameworkElement el, Type t)
		{
			System.Reflection.FieldInfo[] fields = t.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
			for (int i = 0; i < fields.Length; i++)
			{
				System.Reflection.FieldInfo fi = fields[i];
				if (fi.FieldType != typeof(DependencyProperty))
					continue;

				DependencyProperty dp = (DependencyProperty)fi.GetValue(null);
				if (!dp.IsOwnedByType(el.GetType()))
					continue;
				BindingExpression expr = el.GetBindingExpression(dp);
				if (expr != null)
				{
					expr.UpdateSource();
				}
			}

			if (t != typeof(DependencyObject))
			{
				EnumFields(el, t.BaseType);
			}
		}

		public static void ValidateAll(this FrameworkElement ele)
		{
			if (ele == null)
				return;
				
			int count = VisualTreeHelper.GetChildrenCount(ele);
			for (int i = 0; i < count; ++i)
			{
				DependencyObject child = VisualTreeHelper.GetChild(ele, i);
				if (!(child is FrameworkElement))
					continue;

				// Post-order: a child's descendants are processed before the child itself. The
				// root element passed in is never processed.
				ValidateAll(child as FrameworkElement);

				EnumFields(child as FrameworkElement, child.GetType());
			}
		}

		/// <summary>
		/// False as soon as the element or any UIElement ancestor is Collapsed. Opacity and Hidden
		/// are not checked, and the walk stops at the first parent that is not a UIElement.
		/// </summary>
		public static bool IsVisible(this UIElement Elem)
		{
			for (UIElement Current = Elem; Current != null; Current = VisualTreeHelper.GetParent(Current) as UIElement)
				if (Current.Visibility == System.Windows.Visibility.Collapsed)
					return false;

			return true;
		}

		public static bool InVisualTree(this UIElement Elem)
		{
			DependencyObject Current = Elem;
			do
			{
				// The element counts as in the tree when it, or one of its ancestors, is the
				// application's root visual.
				if (Current == Application.Current.RootVisual)
				{
					return true;
				}

				Current = VisualTreeHelper.GetParent(Current);
			} while (Current != null);

			return false;
		}

		/// <summary>
		/// _ownerCache maps a property to the type whose field declares it. _excludeCache is keyed
		/// by the type that was queried.
		/// </summary>
		private static readonly Dictionary<DependencyProperty, Type> _ownerCache = new Dictionary<DependencyProperty, Type>();
		private static readonly Dictionary<Type, Dictionary<DependencyProperty, bool>> _excludeCache = new Dictionary<Type, Dictionary<DependencyProperty, bool>>();

		public static bool IsOwnedByType(this DependencyProperty dp, Type type)
		{
			// Both dictionaries are static and shared, so every read and write happens under this
			// one lock.
			lock (_ownerCache)
			{
				Type ownerType;
				// On a cache hit, ownership extends to every type derived from the declaring type,
				// e.g. a property declared on Control is owned by Button.
				if (_ownerCache.TryGetValue(dp, out ownerType))
					return ownerType.IsAssignableFrom(type);

				Dictionary<DependencyProperty, bool> dict;
				if (_excludeCache.TryGetValue(type, out dict))
				{
					if (dict.ContainsKey(dp))
						return false;
				}

				// FlattenHierarchy makes inherited public static fields visible, so a property
				// declared on a base class is found when a derived type is searched.
				const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;
				FieldInfo[] fields = type.GetFields(flags);
				foreach (FieldInfo fi in fields)
				{
					if (!typeof(DependencyProperty).IsAssignableFrom(fi.FieldType))
						continue;

					object value;
					try
					{
						value = fi.GetValue(null);
					}
					catch
					{
						// A field whose getter throws is treated as not holding the property.
						continue;
					}

					if (!Object.ReferenceEquals(dp, value))
						continue;

					// The field's declaring type is cached rather than the queried type, so a
					// later query for a sibling type resolves through the cache.
					_ownerCache[dp] = fi.DeclaringType;
					return true;
				}

				if (dict == null)
				{
					dict = new Dictionary<DependencyProperty, bool>();
					_excludeCache[type] = dict;
				}

				dict.Add(dp, false);
				foreach (KeyValuePair<Type, Dictionary<DependencyProperty, bool>> value in _excludeCache)
				{
					value.Value.Remove(dp);
				}

				return false;
			}
		}
	}
}

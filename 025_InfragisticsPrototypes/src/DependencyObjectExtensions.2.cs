using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Infragistics.Prototypes {
	/// <summary>
	/// A helper class containing extension methods
	/// </summary>
	public static class DependencyObjectExtensions {
		/// <summary>
		/// The idea here is to find the most local resource by 'Key' 
		/// that is, starting from the current element in the VisualTree
		/// and walking back up to the root item and the APplication Resources.
		/// </summary>
		public static T FindStaticResource<T>( this DependencyObject element, Object key, bool findFirstOnApplicationResources = true ) {
			T foundRes;
			
			// By default, application resources win over any element resource with the same key.
			if (findFirstOnApplicationResources && FindStaticResource(key, Application.Current.Resources, out foundRes)) {
				return foundRes;
			}

			var item = element;

			do {
				var fw = item as FrameworkElement;
				if (fw != null && FindStaticResource(key, fw.Resources, out foundRes)) {
					return foundRes;
				}

				// Elements that are not FrameworkElements have no resources but are still walked
				// through to reach their parents.
				item = VisualTreeHelper.GetParent(item);

			} while (item != null);

			// When findFirstOnApplicationResources is false, application resources are only the
			// last fallback after the root of the visual tree.
			if (!findFirstOnApplicationResources && FindStaticResource( key, Application.Current.Resources, out foundRes ) ) {
				return foundRes;
			}

			// When nothing matches, returns null or zero for T.
			return default(T);
		}

		private static bool FindStaticResource<T>(Object key, ResourceDictionary resources, out T value) {

			var res = resources[key];
			// A null value, or a value that is not a T, counts as not found, and the search goes
			// on to the merged dictionaries.
			if (res != null && res is T) {
				value = (T)res;
				return true;
			}

			var mergedDictionaries = resources.MergedDictionaries;
			// Searches merged dictionaries from last to first, so a later-merged dictionary
			// shadows earlier ones.
			var indx = mergedDictionaries.Count - 1;

			while (indx >= 0) {
				if (FindStaticResource<T>(key, mergedDictionaries[indx], out value)) {
					return true;
				}
				indx--;
			}

			value = default(T);
			return false;
		}
	}
}

/*
 * Looks up a resource of type T by key. It starts at an element and walks up the visual tree
 * through each FrameworkElement's Resources, checking application resources either first or last.
 * The private helper checks a dictionary's own entry, then searches its merged dictionaries
 * recursively.
 */
namespace Infragistics.Prototypes
{
    using System.Windows;
    using System.Windows.Media;

    public static class DependencyObjectExtensions
    {
        public static T FindStaticResource<T>(this DependencyObject element, object key, bool findFirstOnApplicationResources = true)
        {
            T value;

            // check app resources first
            if (findFirstOnApplicationResources && FindStaticResource(key, Application.Current.Resources, out value))
            {
                return value;
            }

            DependencyObject current = element;

            do
            {
                var fe = current as FrameworkElement;

                if (fe != null)
                {
                    if (FindStaticResource(key, fe.Resources, out value))
                    {
                        return value;
                    }
                }

                // GetParent returns null at the tree root, which ends the loop; ancestors that are
                // not FrameworkElements are passed through without being searched.
                current = VisualTreeHelper.GetParent(current);
            } while (current != null);

            // check app resources last
            if (!findFirstOnApplicationResources && FindStaticResource(key, Application.Current.Resources, out value))
            {
                return value;
            }

            return default(T);
        }

        private static bool FindStaticResource<T>(object key, ResourceDictionary resources, out T value)
        {
            var dictVal = resources[key];

            if (dictVal != null)
            {
                // A value under this key but of another type does not end the search; it goes on
                // to the merged dictionaries and outer scopes.
                if (dictVal is T)
                {
                    value = (T)dictVal;
                    return true;
                }
            }

            var mergedDicts = resources.MergedDictionaries;

            // Walks backwards so the last merged dictionary is searched first and its entry wins.
            for (int i = mergedDicts.Count - 1; i >= 0; i--)
            {
                var dict = mergedDicts[i];

                // if value is in the previous dictionary, then return it.
                if (FindStaticResource(key, dict, out value))
                {
                    return true;
                }
            }

            value = default(T);

            return false;
        }
    }
}

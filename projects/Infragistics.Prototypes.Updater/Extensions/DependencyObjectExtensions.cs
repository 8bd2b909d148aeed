/*
 * Finds a typed resource by key in application resources and in the Resources of the element and
 * each of its visual ancestors. The flag decides whether application resources are searched first
 * or last. If nothing matches, the result is default(T). Merged dictionaries are searched
 * recursively, starting from the last one in the list.
 */
namespace Infragistics.Prototypes.Updater.Extensions
{
    using System.Windows;
    using System.Windows.Media;

    public static class DependencyObjectExtensions
    {
        public static T FindStaticResource<T>(this DependencyObject element, object key, bool findFirstOnApplicationResources = true)
        {
            T value;

            if (findFirstOnApplicationResources && FindStaticResource(key, Application.Current.Resources, out value))
            {
                return value;
            }

            // Walks up from the element itself. Elements that are not FrameworkElements have no
            // Resources and are only passed through.
            do
            {
                FrameworkElement frameworkElement = element as FrameworkElement;
                if (frameworkElement != null && FindStaticResource(key, frameworkElement.Resources, out value))
                {
                    return value;
                }

                element = VisualTreeHelper.GetParent(element);
            }
            while (element != null);

            if (!findFirstOnApplicationResources && FindStaticResource(key, Application.Current.Resources, out value))
            {
                return value;
            }

            return default(T);
        }

        private static bool FindStaticResource<T>(object key, ResourceDictionary resources, out T value)
        {
            object resource = resources[key];
            // A value of the wrong type is skipped and the search goes on. For example, with T as
            // Brush, a string under the key in a child's resources is passed over in favour of a
            // brush in an ancestor's resources.
            if (resource != null && resource is T)
            {
                value = (T)resource;
                return true;
            }

            for (int i = resources.MergedDictionaries.Count - 1; i >= 0; i--)
            {
                if (FindStaticResource(key, resources.MergedDictionaries[i], out value))
                {
                    return true;
                }
            }

            value = default(T);
            return false;
        }
    }
}

/*
 * Loads a XAML resource dictionary stored as a component resource in a module's assembly and
 * merges it into the application's resources.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Markup;

namespace Infragistics.Prototypes.Services
{
    public class ResourceRegistry
    {
        public void Register(IModule module, String localPath)
        {
            var assemblyFullName = module.GetType().Assembly.FullName;
            // Keeps the text before the first comma of the full assembly name (the whole name if
            // there is none). For an assembly named Foo, this builds the relative URI
            // /Foo;component/ followed by localPath.
            var nameEnd = assemblyFullName.IndexOf(',');
            var assemblyName = nameEnd == -1 ? assemblyFullName : assemblyFullName.Substring(0, nameEnd);
            var fullPath = "/" + assemblyName + ";component/" + localPath;
            var resourceInfo = Application.GetResourceStream(new Uri(fullPath, UriKind.Relative));
            if (resourceInfo == null)
            {
                throw new ArgumentException(EX.ResourceNotFound(fullPath));
            }

            String resourceContent;

            using (var reader = new StreamReader(resourceInfo.Stream))
            {
                resourceContent = reader.ReadToEnd();
            }

            // The resource text is parsed with XamlReader.Load, and any root other than a
            // ResourceDictionary raises ArgumentException. In WPF, a merged dictionary added later
            // wins lookups for duplicate keys.
            var resourceDictionary = XamlReader.Load(resourceContent) as ResourceDictionary;
            if (resourceDictionary == null)
            {
                throw new ArgumentException(EX.NotAResourceDictionary);
            }

            // register source
            Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
        }
    }
}

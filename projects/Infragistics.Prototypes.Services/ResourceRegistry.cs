using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Simple object for loading resource files and registering them on the Application current instance.
    /// </summary>
    public class ResourceRegistry
    {

        #region Methods
        /// <summary>
        /// Loads a Model resource dictionary.
        /// </summary>
        /// <param name="assembly">the module assembly.</param>
        /// <param name="localPath">the localPath to add to the ;component/ part</param>
        /// <returns>resource dictionary object</returns>
        /// <exception cref="ArgumentException">Thrown if the dictionary could not be found or loaded.</exception>
        public static ResourceDictionary LoadDictionary(Assembly assembly, string localPath)
        {
            DataContract.NotNull(assembly, "assembly");
            DataContract.NotNullOrEmpty(localPath, "localPath");

            string assemblyName = assembly.FullName;
            int pos = assemblyName.IndexOf(',');
            string localAssemblyName = pos == -1 ? assemblyName : assemblyName.Substring(0, pos);

            // With localPath "Themes/Generic.xaml" the path becomes
            // "/Foo;component/Themes/Generic.xaml".
            string path = "/" + localAssemblyName + ";component/" + localPath;

            var info = Application.GetResourceStream(new Uri(path, UriKind.Relative));
            // A resource that does not exist at this path is reported as ArgumentException, not as
            // a null result.
            if (info == null)
            {
                throw new ArgumentException(EX.ResourceNotFound(path));
            }
            var content = string.Empty;
            var stream = info.Stream;
            using (var reader = new StreamReader(stream))
            {
                content = reader.ReadToEnd();
            }

            // The XAML must have a ResourceDictionary as its root. Any other root type is rejected
            // below.
            var dict = XamlReader.Load(content) as ResourceDictionary;
            if (dict == null)
            {
                throw new ArgumentException(EX.NotAResourceDictionary);
            }

            return dict;
        }

        /// <summary>
        /// Loads a resource from the model items and registers it within the Application.
        /// </summary>
        /// <param name="module">Execution module instance</param>
        /// <param name="localPath">the localPath to add to the ;component/ part</param>
        public void Register(IModule module, string localPath)
        {
            DataContract.NotNull(module, "module");
            DataContract.NotNullOrEmpty(localPath, "localPath");

            // The path is resolved against the assembly that declares the module's concrete type.
            // Each call appends another merged dictionary to the application resources.
            Application.Current.Resources.MergedDictionaries.Add(LoadDictionary(module.GetType().Assembly, localPath));
        }
        #endregion
    }
}

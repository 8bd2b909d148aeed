/*
 * Opens embedded manifest resources of one assembly for request URLs. It unescapes the URL path,
 * drops the leading slash and turns slashes into dots. It then appends the result to the base path
 * with a dot.
 */
using System;
using System.IO;
using System.Reflection;

namespace Infragistics.Prototypes.CEF
{
    public class AssemblyResourceLocator : IResourceLocator
    {
        #region Data Members
        private readonly string _basePath;
        private readonly Assembly _assembly;
        #endregion // Data Members

        #region Constructors
        public AssemblyResourceLocator(string basePath, Assembly assembly)
        {
            _basePath = basePath;
            _assembly = assembly;
        }
        #endregion // Constructors

        #region Interfaces
        public Stream OpenStream(Uri url)
        {
            var manifestPath = NormalizeAssemblyPath(url);
            // For base path B and URL path /css/site.css the resource name is B.css.site.css. A
            // name with no matching resource gives a null stream.
            return _assembly.GetManifestResourceStream(_basePath + "." + manifestPath);
        }

        private static string NormalizeAssemblyPath(Uri url)
        {
            var path = Uri.UnescapeDataString(url.AbsolutePath);

            //strip leading / and convert / to .
            return path.Substring(1).Replace('/', '.');
        }
        #endregion // Interfaces
    }
}

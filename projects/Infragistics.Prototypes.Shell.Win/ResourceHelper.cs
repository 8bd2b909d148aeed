/*
 * Reads resources embedded in this assembly. Each lookup takes the first manifest resource whose
 * name contains the given text, so the namespace prefix needn't be known, and the first match in
 * manifest order wins.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Infragistics.Prototypes.Shell.Win
{
    public static class ResourceHelper 
    {
        public static Stream Icon 
        {
            get
            {
                var manifestResourceName = Assembly.GetExecutingAssembly().GetManifestResourceNames().FirstOrDefault(x => x.Contains("Application.ico"));
                // With no match the name is null and GetManifestResourceStream throws. The caller
                // owns the returned stream.
                return Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName);
            }
        }

        internal static string ApplicationHostHtml
        {
            get
            {
                var manifestResourceName = Assembly.GetExecutingAssembly().GetManifestResourceNames().FirstOrDefault(x => x.Contains("ApplicationHost.htm"));
                return Assembly.GetExecutingAssembly().GetManifestResourceStream( manifestResourceName).GetText();
            }
        }

        internal static Stream GetResourceStream(string resourceName)
        {
            var manifestResourceName = Assembly.GetExecutingAssembly().GetManifestResourceNames().FirstOrDefault(x => x.Contains(resourceName));
            // Returns null instead of throwing when nothing matches.
            return manifestResourceName == null ? null : Assembly.GetExecutingAssembly().GetManifestResourceStream(manifestResourceName);
        }

        /// <summary>
        /// Reads the stream to the end and disposes it; a read failure gives an empty string.
        /// </summary>
        static string GetText(this Stream input)
        {
            try
            {
                using (var reader = new StreamReader(input))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }
    }
}

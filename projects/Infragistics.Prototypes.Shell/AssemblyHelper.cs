using System;
using System.Reflection;

namespace Infragistics.Prototypes.Shell
{
    /// <summary>
    /// Reads the version and copyright of the application (this assembly) from its attributes.
    /// </summary>
    public class AssemblyHelper
    {
        private readonly Assembly _assembly = typeof(AssemblyHelper).Assembly;

        public Version AssemblyVersion
        {
            get { return _assembly.GetName().Version; }
        }

        public string AssemblyCopyright
        {
            get
            {
                var attribute = (AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(_assembly, typeof(AssemblyCopyrightAttribute));
                return attribute == null ? string.Empty : attribute.Copyright;
            }
        }
    }
}

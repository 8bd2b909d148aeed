namespace Infragistics.Prototypes.Services
{
    using System.Collections.Generic;
    using Infragistics.Models.Data;
    using System.Reflection;

    /// <summary>
    /// Provides an interface for loading binary resources from embedded assemblies into a temporary local folder.
    /// </summary>
    public interface IResourceLoader
    {
        /// <summary>
        /// Determines whether the specified full path exists.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="fullName">The full path.</param>
        /// <returns></returns>
        bool Exists(Assembly assembly, string fullName);

        /// <summary>
        /// Loads the specified embedded resource from the assembly and returns it as a <see cref="DataResource"/> object.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="assembly">The assembly.</param>
        /// <param name="fullName">The full path.</param>
        /// <param name="throwExceptionIfNotFound">If true throws exception if file was not found in assembly.
        /// if false it returns null when the resource is not found.</param>
        /// <param name="setFileSource">if set to <c>true</c> [set file source].</param>
        /// <returns></returns>
        T Load<T>(Assembly assembly,  string fullName, bool throwExceptionIfNotFound, bool setFileSource) where T : DataObject;

        /// <summary>
        /// Gets the embedded resources names.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <returns></returns>
        IEnumerable<string> GetResourceNames(Assembly assembly);
    }
}

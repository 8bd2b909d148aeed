using System;
using System.Collections.Generic;
using System.Reflection;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Interface implemented by all platform-specific resource loaders. 
    /// </summary>
    public interface IResourceLoader
    {
        /// <summary>
        /// Method that checks if the resource with the given fullname exists in the given assembly.
        /// </summary>
        /// <param name="assembly">The assembly to check.</param>
        /// <param name="fullName">The fullname of the resource to check.</param>
        /// <returns>Returns true of the resource exists, false otherwise.</returns>
        bool Exists(Assembly assembly, string fullName);

        /// <summary>
        /// Method that loads the resource with the specified <typeparamref name="T"/> with the types given name
        /// and returns an object with the type specified.
        /// </summary>
        /// <typeparam name="T">Specifies the type of the resource.</typeparam>
        /// <param name="assembly">The assembly from which to load the resource.</param>
        /// <param name="fullName">The full name of the resource to load.</param>
        /// <param name="throwExceptionIfNotFound">Specifies whether an exception ahould be thrown if the resource
        /// with the given name was not found.</param>
        /// <returns>A new instance of type <typeparamref name="T"/> with the content form the resource.</returns>
        T Load<T>(Assembly assembly, string fullName, bool throwExceptionIfNotFound, bool setFileSource) where T : DataObject;

        /// <summary>
        /// Returns names of resources available in the assembly.
        /// </summary>
        /// <param name="assembly">Assembly for which to get list of resources.</param>
        /// <returns>List of resource names.</returns>
        IEnumerable<String> GetResourceNames(Assembly assembly);
    }
}

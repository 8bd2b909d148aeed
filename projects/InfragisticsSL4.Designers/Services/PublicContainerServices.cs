namespace Infragistics.Designers.Services
{
    using System;
    using System.ComponentModel.Composition;

    /// <summary>
    /// Every member first requires EnablePublicServices. While it is off, even
    /// GetExportedValueOrDefault throws instead of returning default.
    /// </summary>
    internal class PublicContainerServices : IContainerServices
    {
        readonly ContainerManager _containerManager;

        /// <summary>
        /// Initializes an instance of ContainerServices.
        /// </summary>
        /// <param name="containerManager">The container where services are registered and resolved.</param>
        internal PublicContainerServices(ContainerManager containerManager)
        {
            _containerManager = containerManager;
        }

        #region IContainerServices Members

        /// <summary>
        /// Gets a service from the container or throws an exception.
        /// </summary>
        /// <typeparam name="T">Type of service to retrieve.</typeparam>
        /// <returns>Service instance or throws an exception if none found.</returns>
        public T GetExportedValue<T>()
        {
            if (!this._containerManager.EnablePublicServices)
            {
                throw new UnableToInstantiateTypeException(CoreR.EX_ServiceNotInitialized);
            }

            var value = this._containerManager.PublicContainer.GetExportedValueOrDefault<T>();

            if (value == null)
            {
                // A missing public service is reported as UnableToInstantiateTypeException, not
                // the MissingServiceException that the private services throw. For a value-type T
                // the null test never succeeds, so default(T) is returned.
                throw UnableToInstantiateTypeException.CreateException<T>();
            }

            return value;
        }

        /// <summary>
        /// Gets a service from the container or throws an exception.
        /// </summary>
        /// <param name="type">Type of service to retrieve.</param>
        /// <returns>Service of the specified type or NULL if none found.</returns>
        public object GetExportedValue(Type type)
        {
            if (!this._containerManager.EnablePublicServices)
            {
                throw new UnableToInstantiateTypeException(CoreR.EX_ServiceNotInitialized);
            }

            // The manager instantiates the type and injects from the public container. This method
            // itself makes no null check, despite what its summary says.
            return this._containerManager.InstantiateAndInjectPublic(type);
        }

        /// <summary>
        /// Gets a service from the container or throws an exception.
        /// </summary>
        /// <typeparam name="T">Type of service to retrieve.</typeparam>
        /// <param name="contractName">Name of the contract which exports the service.</param>
        /// <returns>Service instance or throws an exception if none found.</returns>
        public T GetExportedValue<T>(string contractName)
        {
            if (!this._containerManager.EnablePublicServices)
            {
                throw new UnableToInstantiateTypeException(CoreR.EX_ServiceNotInitialized);
            }

            var value = this._containerManager.PublicContainer.GetExportedValueOrDefault<T>(contractName);

            if (value == null)
            {
                throw UnableToInstantiateTypeException.CreateException<T>();
            }

            return value;
        }

        /// <summary>
        /// Gets a service from the container or NULL if not found.
        /// </summary>
        /// <typeparam name="T">Type of service to retrieve.</typeparam>
        /// <returns>Service instance or NULL if not found.</returns>
        public T GetExportedValueOrDefault<T>()
        {
            if (!this._containerManager.EnablePublicServices)
            {
                throw new UnableToInstantiateTypeException(CoreR.EX_ServiceNotInitialized);
            }

            // Returns null only when services are enabled and no export matches.
            return this._containerManager.PublicContainer.GetExportedValueOrDefault<T>();
        }

        /// <summary>
        /// Registers a service in the container.
        /// </summary>
        /// <typeparam name="T">Type of service to register.</typeparam>
        /// <param name="exportedValue">Service to register.</param>
        public void ComposeExportedValue<T>(T exportedValue) where T : class
        {
            try
            {
                AttributedModelServices.ComposeExportedValue(this._containerManager.PublicContainer, exportedValue);
            }
            catch (Exception)
            {
                // Any composition failure, including a duplicate or rejected export, is replaced
                // by this exception, and the cause is dropped.
                throw UnableToRegisterServiceException.CreateException<T>();
            }
        }

        /// <summary>
        /// Registers a service in the container based on its metadata.
        /// </summary>
        /// <param name="part">Service to register with metadata.</param>
        public void ComposePart(object part)
        {
            // Parts not marked as public exports are ignored without any error, so private parts
            // must be composed through the private services.
            if (ContainerManager.IsPublicExport(part))
            {
                AttributedModelServices.ComposeParts(this._containerManager.PublicContainer, part);
            }
        }

        #endregion
    }
}

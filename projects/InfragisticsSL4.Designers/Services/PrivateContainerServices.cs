/*
 * Resolves and registers services against the private container held by a ContainerManager. Typed
 * lookups throw MissingServiceException when the container returns null, while
 * GetExportedValueOrDefault passes null back to the caller. ComposePart is the one member that can
 * reach the public container instead.
 */
namespace Infragistics.Designers.Services
{
    using System;
    using System.ComponentModel.Composition;

    internal class PrivateContainerServices : IContainerServices
    {
        readonly ContainerManager _containerManager;

        internal PrivateContainerServices(ContainerManager containerManager)
        {
            _containerManager = containerManager;
        }

        #region IContainerServices Members

        public T GetExportedValue<T>()
        {
            var value = _containerManager.PrivateContainer.GetExportedValueOrDefault<T>();

            // A null result means no export matched T, so the caller gets an exception naming the
            // service type.
            if (value == null)
            {
                throw MissingServiceException.CreateException<T>();
            }

            return value;
        }

        public object GetExportedValue(Type type)
        {
            // No null check here; the result is whatever InstantiateAndInjectPrivate returns for
            // the type.
            return _containerManager.InstantiateAndInjectPrivate(type);
        }

        public T GetExportedValue<T>(string contractName)
        {
            var value = _containerManager.PrivateContainer.GetExportedValueOrDefault<T>(contractName);

            if (value == null)
            {
                throw MissingServiceException.CreateException<T>();
            }

            return value;
        }

        public T GetExportedValueOrDefault<T>()
        {
            return _containerManager.PrivateContainer.GetExportedValueOrDefault<T>();
        }

        public void ComposeExportedValue<T>(T exportedValue) where T : class
        {
            // Any exception raised while composing is replaced by an
            // UnableToRegisterServiceException for T, without the original as inner exception.
            try
            {
                AttributedModelServices.ComposeExportedValue(this._containerManager.PrivateContainer, exportedValue);
            }
            catch (Exception)
            {
                throw UnableToRegisterServiceException.CreateException<T>();
            }
        }

        public void ComposePart(object part)
        {
            // Parts that IsPublicExport accepts go to the public container; every other part is
            // composed into the private one.
            if (ContainerManager.IsPublicExport(part))
            {
                AttributedModelServices.ComposeParts(this._containerManager.PublicContainer, part);
            }
            else
            {
                AttributedModelServices.ComposeParts(this._containerManager.PrivateContainer, part);
            }
        }

        #endregion
    }
}

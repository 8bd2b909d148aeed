/*
 * Exposes a DependenciesFactory as the designer's container services, so every GetExportedValue
 * and ComposeExportedValue call goes to that one factory. The factory creates singletons for types
 * that have no binding. It is also bound so that anything it builds that asks for
 * IDependencyFactoryContainerServices receives this instance. Disposing this object disposes the
 * factory.
 */
using System;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Designers.Services
{
    internal sealed class DependencyFactoryServices : IContainerServices, IDependencyFactoryContainerServices, IDisposable
    {
        private readonly DependenciesFactory _factory = new DependenciesFactory
        {
            UseSingletonsForUnregisteredDependencies = true
        };

        public DependencyFactoryServices()
        {
            this._factory = new DependenciesFactory
                                {
                                    UseSingletonsForUnregisteredDependencies = true
                                };

            this._factory.Bind<IDependencyFactoryContainerServices>().To(this);
            // The designer's own factory, so that designer-scoped types are built here and not
            // by the application's factory that this one composes.
            this._factory.Bind<DependenciesFactory>().To(this._factory);
        }

        public DependenciesFactory Factory
        {
            get
            {
                return this._factory;
            }
        }

        #region IDependencyFactoryContainerServices Members

        public T GetExportedValue<T>()
        {
            return this._factory.Create<T>();
        }

        public object GetExportedValue(Type type)
        {
            return this._factory.Create(type);
        }

        public T GetExportedValue<T>(string contractName)
        {
            // The contract name goes to Create and the result is cast to T, so a type mismatch
            // throws InvalidCastException.
            return (T)this._factory.Create(contractName);
        }

        public T GetExportedValueOrDefault<T>()
        {
            return this._factory.Create<T>(false);
        }

        public void ComposeExportedValue<T>(T exportedValue)
            where T : class
        {
            // Later requests for T are served the given instance.
            this._factory.Bind<T>().To(exportedValue);
        }

        public void Dispose()
        {
            this._factory.Dispose();
        }

        #endregion
    }
}

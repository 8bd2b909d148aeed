using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using Infragistics.Designers.Features;
using Infragistics.Designers.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data.Adapters;

namespace Infragistics.Designers
{
    /// <summary>
    /// Designer container class that wraps the public and private containers.
    /// </summary>
    internal sealed class DependencyFactoryContainerManager : IContainerManager, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// This is the only container the manager creates. All four container and factory
        /// properties below hand out this same instance or its factory.
        /// </summary>
        private readonly DependencyFactoryServices _publicContainer = new DependencyFactoryServices();

        #endregion // Member Variables

        #region IContainerManager Members

        /// <summary>
        /// This container is available for designer resources/services only.
        /// </summary>
        public IContainerServices PublicContainerService
        {
            get { return _publicContainer; }
        }

        /// <summary>
        /// This container is available for designer services only.
        /// </summary>
        public IContainerServices PrivateContainerService
        {
            get { return _publicContainer; }
        }

        /// <summary>
        /// The public container dependency injection factory; the customer services are created using this factory.
        /// </summary>
        public DependenciesFactory PublicFactory
        {
            get { return this._publicContainer.Factory; }
        }

        /// <summary>
        /// The private container dependency injection factory; designer only object services are created using this factory.
        /// </summary>
        public DependenciesFactory PrivateFactory
        {
            get { return this._publicContainer.Factory; }
        }

        /// <summary>
        /// Controls whether the customer services should be bootstrapped.
        /// </summary>
        public bool EnablePublicServices { get; set; }

        #endregion // IContainerManager Members

        #region IDisposable Members

        /// <summary>
        ///   Releases all of the resources used by this instance.
        /// </summary>
        public void Dispose()
        {
            // Disposal is forwarded to that one container, which is the only resource the manager
            // holds.
            this._publicContainer.Dispose();
        }

        #endregion // IDisposable Members
    }
}

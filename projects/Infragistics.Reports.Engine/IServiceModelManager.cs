namespace Infragistics.Reports.Engine
{
    using System;

    /// <summary>
    /// Holds the engine services of one report processing: the registered ones, and those resolved on first request.
    /// </summary>
    internal interface IServiceModelManager : IEngineService, IDisposable
    {
        void RegisterService(IEngineService engineService, Type serviceType);

        void RegisterService<TService>(TService engineService) where TService : IEngineService;

        /// <summary>
        /// Returns the service of type <typeparamref name="TService"/> for the consumer <typeparamref name="TConsumer"/>.
        /// </summary>
        TService GetService<TService, TConsumer>() where TService : IEngineService;
    }
}

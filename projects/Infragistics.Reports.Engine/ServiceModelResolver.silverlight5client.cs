#region using
using Infragistics.Reports.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
#endregion

namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Provides internal functionalities for resolving service models
    /// </summary>
    internal class ServiceModelResolver : IServiceModelResolver, IEngineService
    {
        /// <summary>
        /// The logger for the ServiceModelResolver class
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger("Engine");

        /// <summary>
        /// Stores the service model configuration
        /// </summary>
        private readonly IServiceModelConfiguration _serviceModelConfiguration;

        /// <summary>
        /// Stores a reference to the IServiceModelDiscoverer
        /// </summary>
        private readonly IServiceModelDiscoverer _serviceModelDiscoverer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceModelResolver"/> class.
        /// </summary>
        /// <param name="configuration">The service model configuration.</param>
        /// <param name="discoverer">The service model discoverer.</param>
        internal ServiceModelResolver(IServiceModelConfiguration configuration, IServiceModelDiscoverer discoverer)
        {
            DataContract.NotNull(configuration, "configuration");
            DataContract.NotNull(discoverer, "discoverer");

            _serviceModelConfiguration = configuration;
            _serviceModelDiscoverer = discoverer;
        }
        
        /// <summary>
        /// Resolves the service, addressed with the specified type parameter, according to
        /// the <see cref="IServiceModelConfiguration"/> state
        /// </summary>
        /// <typeparam name="TService">The service type parameter</typeparam>
        /// <param name="service">Outs the resolved service</param>
        /// <returns>
        /// True when the service has been resolved; otherwise false
        /// </returns>
        public bool Resolve<TService>(out TService service)
        {
            // Discovery is materialized once, so every export's metadata is checked against the
            // same snapshot and an empty result falls through to the failure path below.
            List<Lazy<TService, IDictionary<string, object>>> resolvedServices = _serviceModelDiscoverer.Discover<TService>().ToList();

            if (resolvedServices.Any())
            {
                // The first export whose metadata passes the configuration rules wins; when
                // several match, discovery order decides which one is used.
                Lazy<TService, IDictionary<string, object>> applicableService = resolvedServices.FirstOrDefault(Apply);
                if (applicableService != null)
                {
                    try
                    {
                        // Reading Value is what creates the part, so constructor failures surface
                        // here wrapped by MEF rather than at discovery.
                        service = applicableService.Value;
                    }
                    catch (CompositionException exception)
                    {
                        // mef creates compositionexception, we need to unwrap
                        var innerCompositionException = exception;
                        ComposablePartException composablePartException = null;
                        // Only the first error is followed at each level, descending through
                        // nested CompositionExceptions until a ComposablePartException appears or
                        // the chain ends.
                        while (innerCompositionException != null && composablePartException == null)
                        {
                            composablePartException = innerCompositionException.Errors[0].Exception as ComposablePartException;
                            innerCompositionException = innerCompositionException.Errors[0].Exception as CompositionException;
                        }
                        if (composablePartException != null)
                        {
                            // Rethrowing the inner exception gives callers the part's own failure
                            // instead of the MEF wrapper, at the cost of its original stack trace.
                            throw composablePartException.InnerException;
                        }

                        // With no ComposablePartException in the chain, the original
                        // CompositionException propagates unchanged.
                        throw;
                    }

                    Logger.InfoFormatted(
                        "[ServiceModelResolver] Resolved service [{0}]: [{1}]",
                        typeof(TService),
                        service.GetType());

                    return true;
                }
            }

            // Reached both when nothing was discovered and when no export matched the
            // configuration; callers see false and a default service.
            Logger.ErrorFormatted("[ServiceModelResolver] Can't resolve service [{0}]", typeof(TService));
            service = default(TService);
            return false;
        }

        /// <summary>
        /// Applies the configuration rules to the specified lazy service
        /// </summary>
        /// <typeparam name="T">The service type parameter</typeparam>
        /// <param name="s">The lazy service</param>
        /// <returns>
        /// True when the metadata of the given exported service are true for the configuration rules; otherwise false.
        /// </returns>
        private bool Apply<T>(Lazy<T, IDictionary<string, object>> s)
        {
            // An export with no "Silverlight" or "EngineMode" metadata is not restricted on that
            // key, so an export carrying neither always applies.
            bool result = true;
            if (s.Metadata.ContainsKey("Silverlight"))
            {
                // The metadata value is cast directly, so a present key holding a non-bool value
                // throws InvalidCastException during resolution.
                result &= _serviceModelConfiguration.IsSilverlight == (bool)s.Metadata["Silverlight"];
            }

            if (s.Metadata.ContainsKey("EngineMode"))
            {
                result &= _serviceModelConfiguration.EngineMode == (EngineMode)s.Metadata["EngineMode"];
            }

            return result;
        }
    }
}

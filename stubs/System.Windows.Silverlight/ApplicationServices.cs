// Stands in for Silverlight's application extension services: IApplicationService, ApplicationServiceContext and Application.ApplicationLifetimeObjects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;

namespace System.Windows
{
    public interface IApplicationService
    {
        void StartService(ApplicationServiceContext context);

        void StopService();
    }

    public class ApplicationServiceContext
    {
        public ApplicationServiceContext(Dictionary<string, string> applicationInitParams)
        {
            ApplicationInitParams = applicationInitParams;
        }

        public Dictionary<string, string> ApplicationInitParams { get; private set; }
    }
}

// Extension members in the global namespace, as a type's own members are: no using is needed to reach them.
public static class ApplicationServicesMembers
{
    private static readonly ConditionalWeakTable<Application, ArrayList> LifetimeObjects = new ConditionalWeakTable<Application, ArrayList>();

    extension(Application application)
    {
        /// <summary>The services that live as long as the application; StartServices and StopServices run them.</summary>
        public IList ApplicationLifetimeObjects
        {
            get { return LifetimeObjects.GetValue(application, a => new ArrayList()); }
        }

        /// <summary>Starts every IApplicationService among the lifetime objects (the plug-in did this before Startup).</summary>
        public void StartServices()
        {
            var context = new ApplicationServiceContext(new Dictionary<string, string>(application.Host.InitParams));
            foreach (var service in application.ApplicationLifetimeObjects)
            {
                var applicationService = service as IApplicationService;
                if (applicationService != null) applicationService.StartService(context);
            }
        }

        /// <summary>Stops them, last first (the plug-in did this after Exit).</summary>
        public void StopServices()
        {
            var services = application.ApplicationLifetimeObjects;
            for (var i = services.Count - 1; i >= 0; i--)
            {
                var applicationService = services[i] as IApplicationService;
                if (applicationService != null) applicationService.StopService();
            }
        }
    }
}

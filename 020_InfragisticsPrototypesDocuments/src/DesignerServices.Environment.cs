using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>The application services the designer reaches: environment, notifications, repository and clipboard.</summary>
    public abstract partial class DesignerServices
    {
        private IEnvironmentServices _environmentServices;
        private INotificationServices _notificationServices;
        private IRepositoryServices _repositoryServices;
        private IClipboardServices _clipboardServices;

        public IEnvironmentServices EnvironmentServices { get { return _environmentServices ?? (_environmentServices = ContainerServices.GetExportedValue<IEnvironmentServices>()); } }
        public INotificationServices NotificationServices { get { return _notificationServices ?? (_notificationServices = ContainerServices.GetExportedValue<INotificationServices>()); } }
        public IRepositoryServices RepositoryServices { get { return _repositoryServices ?? (_repositoryServices = ContainerServices.GetExportedValue<IRepositoryServices>()); } }
        public IClipboardServices ClipboardServices { get { return _clipboardServices ?? (_clipboardServices = ContainerServices.GetExportedValue<IClipboardServices>()); } }
    }
}

namespace Infragistics.Prototypes.Updater {
    using System;
    using System.Resources;
    using System.Diagnostics;
    using System.Globalization;
    using System.ComponentModel;
    using System.Threading;
    using System.CodeDom.Compiler;

    [DebuggerNonUserCode()]
    [GeneratedCode("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    internal class SR  {
        
        private static ResourceManager _resourceManager;
        
        private static object _internalSyncObject;
        
        private static CultureInfo _resourceCulture;

        internal SR() {
        }

        internal static object InternalSyncObject {
            get {
                if (object.ReferenceEquals(_internalSyncObject, null)) {
                    System.Threading.Interlocked.CompareExchange(ref _internalSyncObject, new object(), null);
                }
                return _internalSyncObject;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(_resourceManager, null))) {
                    Monitor.Enter(InternalSyncObject);
                    try {
                        if ((object.ReferenceEquals(_resourceManager, null))) {
                            System.Threading.Interlocked.Exchange(
                                ref _resourceManager, 
                                new ResourceManager("Infragistics.Prototypes.Updater.SR", typeof(SR).Assembly));
                        }
                    }
                    finally {
                        Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }

        internal static string AsyncOperationFailed {
            get {
                return ResourceManager.GetString("AsyncOperationFailed", _resourceCulture);
            }
        }

        internal static string ConnectivityError_Detail1 {
            get {
                return ResourceManager.GetString("ConnectivityError_Detail1", _resourceCulture);
            }
        }

        internal static string ConnectivityError_Detail2 {
            get {
                return ResourceManager.GetString("ConnectivityError_Detail2", _resourceCulture);
            }
        }

        internal static string ConnectivityError_Ok {
            get {
                return ResourceManager.GetString("ConnectivityError_Ok", _resourceCulture);
            }
        }

        internal static string InvalidCalcMarkupSyntax {
            get {
                return ResourceManager.GetString("InvalidCalcMarkupSyntax", _resourceCulture);
            }
        }

        internal static string InvalidCalcMarkupSyntaxMustProvideExpression {
            get {
                return ResourceManager.GetString("InvalidCalcMarkupSyntaxMustProvideExpression", _resourceCulture);
            }
        }

        internal static string InvalidResXMarkupSyntaxMustProvideKey {
            get {
                return ResourceManager.GetString("InvalidResXMarkupSyntaxMustProvideKey", _resourceCulture);
            }
        }

        internal static string InvalidTypeMarkupSyntaxMustProvideTypeName {
            get {
                return ResourceManager.GetString("InvalidTypeMarkupSyntaxMustProvideTypeName", _resourceCulture);
            }
        }

        internal static string NoUpdatesFound_Detail1 {
            get {
                return ResourceManager.GetString("NoUpdatesFound_Detail1", _resourceCulture);
            }
        }

        internal static string NoUpdatesFound_Detail2 {
            get {
                return ResourceManager.GetString("NoUpdatesFound_Detail2", _resourceCulture);
            }
        }

        internal static string NoUpdatesFound_Ok {
            get {
                return ResourceManager.GetString("NoUpdatesFound_Ok", _resourceCulture);
            }
        }

        internal static string OnTrimmedToolTipOnlySupportedOnTextBlocks {
            get {
                return ResourceManager.GetString("OnTrimmedToolTipOnlySupportedOnTextBlocks", _resourceCulture);
            }
        }

        internal static string TypeMustBeAnEnum {
            get {
                return ResourceManager.GetString("TypeMustBeAnEnum", _resourceCulture);
            }
        }

        internal static string UpdaateToV2DownloadStatus {
            get {
                return ResourceManager.GetString("UpdaateToV2DownloadStatus", _resourceCulture);
            }
        }

        internal static string UpdateError_Detail1 {
            get {
                return ResourceManager.GetString("UpdateError_Detail1", _resourceCulture);
            }
        }

        internal static string UpdateError_Detail2 {
            get {
                return ResourceManager.GetString("UpdateError_Detail2", _resourceCulture);
            }
        }

        internal static string UpdateError_Ok {
            get {
                return ResourceManager.GetString("UpdateError_Ok", _resourceCulture);
            }
        }

        internal static string UpdateFounds_AfterDownload {
            get {
                return ResourceManager.GetString("UpdateFounds_AfterDownload", _resourceCulture);
            }
        }

        internal static string UpdateFounds_AfterDownloadv2 {
            get {
                return ResourceManager.GetString("UpdateFounds_AfterDownloadv2", _resourceCulture);
            }
        }

        internal static string UpdateFounds_Cancel {
            get {
                return ResourceManager.GetString("UpdateFounds_Cancel", _resourceCulture);
            }
        }

        internal static string UpdateFounds_Cancelv2 {
            get {
                return ResourceManager.GetString("UpdateFounds_Cancelv2", _resourceCulture);
            }
        }

        internal static string UpdateFounds_Detail1 {
            get {
                return ResourceManager.GetString("UpdateFounds_Detail1", _resourceCulture);
            }
        }

        internal static string UpdateFounds_Detail2 {
            get {
                return ResourceManager.GetString("UpdateFounds_Detail2", _resourceCulture);
            }
        }

        internal static string UpdateFounds_DownloadAndUpdate {
            get {
                return ResourceManager.GetString("UpdateFounds_DownloadAndUpdate", _resourceCulture);
            }
        }

        internal static string UpdateFounds_DownloadAndUpdatev2 {
            get {
                return ResourceManager.GetString("UpdateFounds_DownloadAndUpdatev2", _resourceCulture);
            }
        }

        internal static string UpdateMessedUp_Detail {
            get {
                return ResourceManager.GetString("UpdateMessedUp_Detail", _resourceCulture);
            }
        }

        internal static string UpdateMessedUp_Title {
            get {
                return ResourceManager.GetString("UpdateMessedUp_Title", _resourceCulture);
            }
        }

        internal static string Updater_ApplyUpdatesAndRelaunch {
            get {
                return ResourceManager.GetString("Updater_ApplyUpdatesAndRelaunch", _resourceCulture);
            }
        }

        internal static string Updater_CheckingForUpdatesStatus {
            get {
                return ResourceManager.GetString("Updater_CheckingForUpdatesStatus", _resourceCulture);
            }
        }

        internal static string Updater_CloseIndigo {
            get {
                return ResourceManager.GetString("Updater_CloseIndigo", _resourceCulture);
            }
        }

        internal static string Updater_DownloadingUpdatesStatus {
            get {
                return ResourceManager.GetString("Updater_DownloadingUpdatesStatus", _resourceCulture);
            }
        }

        internal static string Updater_RelaunchIndigo {
            get {
                return ResourceManager.GetString("Updater_RelaunchIndigo", _resourceCulture);
            }
        }

        internal static string Updater_RelaunchToApplyUpdates {
            get {
                return ResourceManager.GetString("Updater_RelaunchToApplyUpdates", _resourceCulture);
            }
        }

        internal static string Updater_UpdateReadyToInstallConfirm {
            get {
                return ResourceManager.GetString("Updater_UpdateReadyToInstallConfirm", _resourceCulture);
            }
        }

        internal static string UpdatesReady_ApplyUpdatesAndRelaunch {
            get {
                return ResourceManager.GetString("UpdatesReady_ApplyUpdatesAndRelaunch", _resourceCulture);
            }
        }

        internal static string UpdatesReady_CloseIndigo {
            get {
                return ResourceManager.GetString("UpdatesReady_CloseIndigo", _resourceCulture);
            }
        }

        internal static string UpdatesReady_Header {
            get {
                return ResourceManager.GetString("UpdatesReady_Header", _resourceCulture);
            }
        }

        internal static string UpdatesReady_RelaunchIndigo {
            get {
                return ResourceManager.GetString("UpdatesReady_RelaunchIndigo", _resourceCulture);
            }
        }

        internal static string UpdatesReady_RelaunchLater {
            get {
                return ResourceManager.GetString("UpdatesReady_RelaunchLater", _resourceCulture);
            }
        }

        internal static string UpdatesReady_RelaunchToApplyUpdates {
            get {
                return ResourceManager.GetString("UpdatesReady_RelaunchToApplyUpdates", _resourceCulture);
            }
        }

        internal static string UpdateToV2Relaunch {
            get {
                return ResourceManager.GetString("UpdateToV2Relaunch", _resourceCulture);
            }
        }

        internal static string UpdateToV2Url {
            get {
                return ResourceManager.GetString("UpdateToV2Url", _resourceCulture);
            }
        }

        internal class ResourceNames {
            
            internal const string AsyncOperationFailed = "AsyncOperationFailed";
            
            internal const string ConnectivityError_Detail1 = "ConnectivityError_Detail1";
            
            internal const string ConnectivityError_Detail2 = "ConnectivityError_Detail2";
            
            internal const string ConnectivityError_Ok = "ConnectivityError_Ok";
            
            internal const string FoundElementIsNotOfType = "FoundElementIsNotOfType";
            
            internal const string InvalidCalcMarkupSyntax = "InvalidCalcMarkupSyntax";
            
            internal const string InvalidCalcMarkupSyntaxMustProvideExpression = "InvalidCalcMarkupSyntaxMustProvideExpression";
            
            internal const string InvalidResXMarkupSyntax = "InvalidResXMarkupSyntax";

            internal const string InvalidResXMarkupSyntaxMustProvideKey = "InvalidResXMarkupSyntaxMustProvideKey";
            
            internal const string InvalidTypeMarkupSyntaxMustProvideTypeName = "InvalidTypeMarkupSyntaxMustProvideTypeName";
            
            internal const string ItemOfPathWasNotFound = "ItemOfPathWasNotFound";
            
            internal const string NoKeyInResourceManager = "NoKeyInResourceManager";
            
            internal const string NoKeyInResourceManagerUnderResourceName = "NoKeyInResourceManagerUnderResourceName";
            
            internal const string NoResourceManagerPropertyOnType = "NoResourceManagerPropertyOnType";
            
            internal const string NoResourceManagerUnderResourceName = "NoResourceManagerUnderResourceName";
            
            internal const string NoUpdatesFound_Detail1 = "NoUpdatesFound_Detail1";
            
            internal const string NoUpdatesFound_Detail2 = "NoUpdatesFound_Detail2";
            
            internal const string NoUpdatesFound_Ok = "NoUpdatesFound_Ok";
            
            internal const string OnTrimmedToolTipOnlySupportedOnTextBlocks = "OnTrimmedToolTipOnlySupportedOnTextBlocks";
            
            internal const string TypeMustBeAnEnum = "TypeMustBeAnEnum";
            
            internal const string UnresolvableResourceManagerType = "UnresolvableResourceManagerType";
            
            internal const string UnresolvableType = "UnresolvableType";
            
            internal const string UpdaateToV2DownloadStatus = "UpdaateToV2DownloadStatus";
            
            internal const string UpdateError_Detail1 = "UpdateError_Detail1";
            
            internal const string UpdateError_Detail2 = "UpdateError_Detail2";
            
            internal const string UpdateError_Ok = "UpdateError_Ok";
            
            internal const string UpdateFounds_AfterDownload = "UpdateFounds_AfterDownload";
            
            internal const string UpdateFounds_AfterDownloadv2 = "UpdateFounds_AfterDownloadv2";
            
            internal const string UpdateFounds_Cancel = "UpdateFounds_Cancel";
            
            internal const string UpdateFounds_Cancelv2 = "UpdateFounds_Cancelv2";
            
            internal const string UpdateFounds_Detail1 = "UpdateFounds_Detail1";
            
            internal const string UpdateFounds_Detail2 = "UpdateFounds_Detail2";
            
            internal const string UpdateFounds_DownloadAndUpdate = "UpdateFounds_DownloadAndUpdate";
            
            internal const string UpdateFounds_DownloadAndUpdatev2 = "UpdateFounds_DownloadAndUpdatev2";
            
            internal const string UpdateMessedUp_Detail = "UpdateMessedUp_Detail";
            
            internal const string UpdateMessedUp_Title = "UpdateMessedUp_Title";
            
            internal const string Updater_ApplyUpdatesAndRelaunch = "Updater_ApplyUpdatesAndRelaunch";
            
            internal const string Updater_CheckingForUpdatesStatus = "Updater_CheckingForUpdatesStatus";
            
            internal const string Updater_CloseIndigo = "Updater_CloseIndigo";
            
            internal const string Updater_DownloadingUpdatesStatus = "Updater_DownloadingUpdatesStatus";
            
            internal const string Updater_RelaunchIndigo = "Updater_RelaunchIndigo";
            
            internal const string Updater_RelaunchToApplyUpdates = "Updater_RelaunchToApplyUpdates";
            
            internal const string Updater_UpdateReadyToInstallConfirm = "Updater_UpdateReadyToInstallConfirm";
            
            internal const string UpdatesReady_ApplyUpdatesAndRelaunch = "UpdatesReady_ApplyUpdatesAndRelaunch";
            
            internal const string UpdatesReady_CloseIndigo = "UpdatesReady_CloseIndigo";
            
            internal const string UpdatesReady_Header = "UpdatesReady_Header";
            
            internal const string UpdatesReady_RelaunchIndigo = "UpdatesReady_RelaunchIndigo";
            
            internal const string UpdatesReady_RelaunchLater = "UpdatesReady_RelaunchLater";
            
            internal const string UpdatesReady_RelaunchToApplyUpdates = "UpdatesReady_RelaunchToApplyUpdates";
            
            internal const string UpdateToV2Relaunch = "UpdateToV2Relaunch";
            
            internal const string UpdateToV2Url = "UpdateToV2Url";
        }
        
        internal static string FoundElementIsNotOfType(object arg0, object arg1, object arg2) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("FoundElementIsNotOfType", _resourceCulture), arg0, arg1, arg2);
        }
        
        internal static string InvalidResXMarkupSyntax(object arg0) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("InvalidResXMarkupSyntax", _resourceCulture), arg0);
        }
        
        internal static string ItemOfPathWasNotFound(object arg0, object arg1) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("ItemOfPathWasNotFound", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoKeyInResourceManager(object arg0, object arg1) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("NoKeyInResourceManager", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoKeyInResourceManagerUnderResourceName(object arg0, object arg1) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("NoKeyInResourceManagerUnderResourceName", _resourceCulture), arg0, arg1);
        }
        
        internal static string NoResourceManagerPropertyOnType(object arg0) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("NoResourceManagerPropertyOnType", _resourceCulture), arg0);
        }
        
        internal static string NoResourceManagerUnderResourceName(object arg0) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("NoResourceManagerUnderResourceName", _resourceCulture), arg0);
        }
        
        internal static string UnresolvableResourceManagerType(object arg0) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("UnresolvableResourceManagerType", _resourceCulture), arg0);
        }
        
        internal static string UnresolvableType(object arg0) {
            return System.String.Format(_resourceCulture, ResourceManager.GetString("UnresolvableType", _resourceCulture), arg0);
        }
    }
}

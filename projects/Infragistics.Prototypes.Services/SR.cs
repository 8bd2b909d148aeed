namespace Infragistics.Prototypes.Services {
    using System;
    using System.Diagnostics;
    using System.Resources;
    using System.Globalization;
    using System.ComponentModel;
    using System.Threading;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0")]
    [DebuggerNonUserCode()]
    internal class SR
    {
        #region ResourceNames structure
        internal class ResourceNames
		{
		    internal const string PdfExporterProject = "PdfExporterProject";
			internal const string PdfExporterViewing = "PdfExporterViewing";
			internal const string PdfExporterOf = "PdfExporterOf";
			internal const string PdfExporterTableOfContents = "PdfExporterTableOfContents";
			internal const string AsyncOperationFailed = "AsyncOperationFailed";
			internal const string Duplicate = "Duplicate";
			internal const string ExportErrorMessage = "ExportErrorMessage";
			internal const string FileDoesNotHaveContent = "FileDoesNotHaveContent";
			internal const string InteralError = "InteralError";
			internal const string MessageDialogCancelButton = "MessageDialogCancelButton";
			internal const string MessageDialogConfirmationTitle = "MessageDialogConfirmationTitle";
			internal const string MessageDialogErrorTitle = "MessageDialogErrorTitle";
			internal const string MessageDialogNoButton = "MessageDialogNoButton";
			internal const string MessageDialogOkButton = "MessageDialogOkButton";
			internal const string MessageDialogWarningTitle = "MessageDialogWarningTitle";
			internal const string MessageDialogYesButton = "MessageDialogYesButton";
			internal const string NoCurrentItem = "NoCurrentItem";
			internal const string ObjectNotWithinAView = "ObjectNotWithinAView";
			internal const string OverwriteFailed = "OverwriteFailed";
			internal const string RendererStyleAlreadyDefined = "RendererStyleAlreadyDefined";
			internal const string RendererStyleNotDefined = "RendererStyleNotDefined";
			internal const string ResourceFileNotFound = "ResourceFileNotFound";
			internal const string ResultIsNotAnError = "ResultIsNotAnError";
			internal const string SaveFailed = "SaveFailed";
			internal const string TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges = "TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges";
			internal const string TheGivenFileDoesNotBelongToTheSubscription = "TheGivenFileDoesNotBelongToTheSubscription";
			internal const string UnableToOpenFileContentIsNotSupported = "UnableToOpenFileContentIsNotSupported";
			internal const string UnknownFileType = "UnknownFileType";
			internal const string UserRootNotLoaded = "UserRootNotLoaded";
			internal const string YouHaveUnsavedChangesSaveBeforeClosing = "YouHaveUnsavedChangesSaveBeforeClosing";
			internal const string PdfExporterFootNote = "PdfExporterFootNote";
		}
        #endregion ResourceNames structure

        private static ResourceManager _resourceManager;
        private static object _internalSyncObject;
        private static CultureInfo _resourceCulture;

		internal SR() {
		}
        /// <summary>
        ///   Returns the object used to synchronize the creation of the ResourceManager.
        /// </summary>
		internal static object InternalSyncObject {
			get {
				if(object.ReferenceEquals( _internalSyncObject, null ))
				{
				    Interlocked.CompareExchange( ref _internalSyncObject, new object(), null );
				}
				return _internalSyncObject;
			}
		}

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
		internal static ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    Monitor.Enter( InternalSyncObject );
                    try 
                    {
                        if(object.ReferenceEquals(_resourceManager, null))
                        {
                            Interlocked.Exchange(ref _resourceManager, new ResourceManager( "Infragistics.Prototypes.Services.SR", typeof( SR ).Assembly ));
                        }
                    }
                    finally
                    {
                        Monitor.Exit( InternalSyncObject );
                    }

                }
                return _resourceManager;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable( EditorBrowsableState.Advanced )]
		internal static CultureInfo Culture {
			get {
				return _resourceCulture;
			}
			set {
				_resourceCulture = value;
			}
		}

        /// <summary>
        ///   Looks up a localized string similar to Async operation failed.
        /// </summary>
        internal static string AsyncOperationFailed {
            get {
                return ResourceManager.GetString( ResourceNames.AsyncOperationFailed, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A file with the same name already exists on the current folder.
        /// </summary>
        internal static string Duplicate {
            get {
                return ResourceManager.GetString( ResourceNames.Duplicate, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to An error occured trying to export.
        /// </summary>
        internal static string ExportErrorMessage {
            get {
                return ResourceManager.GetString( ResourceNames.ExportErrorMessage, _resourceCulture );
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to File does not have content associated.
        /// </summary>
        internal static string FileDoesNotHaveContent {
            get {
                return ResourceManager.GetString( ResourceNames.FileDoesNotHaveContent, _resourceCulture );
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Internal error.
        /// </summary>
        internal static string InteralError {
            get {
                return ResourceManager.GetString( ResourceNames.InteralError, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string MessageDialogCancelButton {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogCancelButton, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation.
        /// </summary>
        internal static string MessageDialogConfirmationTitle {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogConfirmationTitle, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        internal static string MessageDialogErrorTitle {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogErrorTitle, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No.
        /// </summary>
        internal static string MessageDialogNoButton {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogNoButton, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        internal static string MessageDialogOkButton {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogOkButton, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Warning.
        /// </summary>
        internal static string MessageDialogWarningTitle {
            get {
                return ResourceManager.GetString( ResourceNames.MessageDialogWarningTitle, _resourceCulture );
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Yes.
        /// </summary>
        internal static string MessageDialogYesButton {
            get {
                return ResourceManager.GetString(ResourceNames.MessageDialogYesButton, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Item has no assets to show.
        /// </summary>
        internal static string NoCurrentItem {
            get {
                return ResourceManager.GetString(ResourceNames.NoCurrentItem, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Object is not present with any View.
        /// </summary>
        internal static string ObjectNotWithinAView(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString(ResourceNames.ObjectNotWithinAView, _resourceCulture), arg0);
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to copy the file.
        /// </summary>
        internal static string OverwriteFailed {
            get {
                return ResourceManager.GetString(ResourceNames.OverwriteFailed, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Renderer style for {0} has already been defined.
        /// </summary>
        internal static string RendererStyleAlreadyDefined {
            get {
                return ResourceManager.GetString(ResourceNames.RendererStyleAlreadyDefined, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Renderer style for {0} has not been defined.
        /// </summary>
        internal static string RendererStyleNotDefined {
            get {
                return ResourceManager.GetString(ResourceNames.RendererStyleNotDefined, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result is not an error.
        /// </summary>
        internal static string ResultIsNotAnError {
            get {
                return ResourceManager.GetString(ResourceNames.ResultIsNotAnError, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Failed to save file.
        /// </summary>
        internal static string SaveFailed {
            get {
                return ResourceManager.GetString(ResourceNames.SaveFailed, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The page has been modified externally, Do you want to overwrite the changes?.
        /// </summary>
        internal static string TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges {
            get {
                return ResourceManager.GetString(ResourceNames.TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The given file does not belong to the subscription.
        /// </summary>
        internal static string TheGivenFileDoesNotBelongToTheSubscription {
            get {
                return ResourceManager.GetString(ResourceNames.TheGivenFileDoesNotBelongToTheSubscription, _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unable to open file. A file with this exact same name, but with unsupported content type is present.
        /// </summary>
        internal static string UnableToOpenFileContentIsNotSupported {
            get {
                return ResourceManager.GetString(ResourceNames.UnableToOpenFileContentIsNotSupported, _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to PdfExporter of.
        /// </summary>
        internal static string PdfExporterOf {
            get {
                return ResourceManager.GetString( ResourceNames.PdfExporterOf, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Viewing.
        /// </summary>
        internal static string PdfExporterViewing {
            get {
                return ResourceManager.GetString( ResourceNames.PdfExporterViewing, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        internal static string PdfExporterProject {
            get {
                return ResourceManager.GetString( ResourceNames.PdfExporterProject, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Printed using Infragistics Prototyping Platform.
        /// </summary>
        internal static string PdfExporterFootNote {
            get {
                return ResourceManager.GetString( ResourceNames.PdfExporterFootNote, _resourceCulture );
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Table of Contents.
        /// </summary>
        internal static string PdfExporterTableOfContents {
            get {
                return ResourceManager.GetString( ResourceNames.PdfExporterTableOfContents, _resourceCulture );
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unknown File.
        /// </summary>
        internal static string UnknownFileType {
            get {
                return ResourceManager.GetString(ResourceNames.UnknownFileType, _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to User root not loaded.
        /// </summary>
        internal static string UserRootNotLoaded {
            get {
                return ResourceManager.GetString(ResourceNames.UserRootNotLoaded, _resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to You have unsaved changes. Save the item before closing.
        /// </summary>
        internal static string YouHaveUnsavedChangesSaveBeforeClosing {
            get {
                return ResourceManager.GetString(ResourceNames.YouHaveUnsavedChangesSaveBeforeClosing, _resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Resource file &apos;{0}&apos; not found.
        /// </summary>
        internal static string ResourceFileNotFound(object arg0) {
            return string.Format(_resourceCulture, ResourceManager.GetString(ResourceNames.ResourceFileNotFound, _resourceCulture), arg0);
        }
    }
}

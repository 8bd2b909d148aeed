using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Resources;
using System.Threading;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Strongly-typed and parameterized string resources.
    /// </summary>
    [GeneratedCode("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.6.0.0"),
    DebuggerNonUserCode]
    internal class SR
    {
        internal class ResourceNames
        {
            /// <summary>
            /// Looks up a localized string similar to Project.
            /// </summary>
            internal const String PdfExporterProject = "PdfExporterProject";
            /// <summary>
            /// Looks up a localized string similar to Viewing.
            /// </summary>
            internal const String PdfExporterViewing = "PdfExporterViewing";
            /// <summary>
            /// Looks up a localized string similar to of.
            /// </summary>
            internal const String PdfExporterOf = "PdfExporterOf";
            /// <summary>
            /// Looks up a localized string similar to Table of Contents.
            /// </summary>
            internal const String PdfExporterTableOfContents = "PdfExporterTableOfContents";
            /// <summary>
            /// Looks up a localized string similar to The asynchronous operation failed..
            /// </summary>
            internal const String AsyncOperationFailed = "AsyncOperationFailed";
            /// <summary>
            /// Looks up a localized string similar to Duplicate.
            /// </summary>
            internal const String Duplicate = "Duplicate";
            /// <summary>
            /// Looks up a localized string similar to An error was encountered exporting TestTestPage:
            ///{0}.
            /// </summary>
            internal const String ExportErrorMessage = "ExportErrorMessage";
            /// <summary>
            /// Looks up a localized string similar to The file must have content before it can be saved..
            /// </summary>
            internal const String FileDoesNotHaveContent = "FileDoesNotHaveContent";
            /// <summary>
            /// Looks up a localized string similar to An internal error was encountered..
            /// </summary>
            internal const String InteralError = "InteralError";
            /// <summary>
            /// Looks up a localized string similar to Cancel.
            /// </summary>
            internal const String MessageDialogCancelButton = "MessageDialogCancelButton";
            /// <summary>
            /// Looks up a localized string similar to Confirmation.
            /// </summary>
            internal const String MessageDialogConfirmationTitle = "MessageDialogConfirmationTitle";
            /// <summary>
            /// Looks up a localized string similar to Error.
            /// </summary>
            internal const String MessageDialogErrorTitle = "MessageDialogErrorTitle";
            /// <summary>
            /// Looks up a localized string similar to No.
            /// </summary>
            internal const String MessageDialogNoButton = "MessageDialogNoButton";
            /// <summary>
            /// Looks up a localized string similar to OK.
            /// </summary>
            internal const String MessageDialogOkButton = "MessageDialogOkButton";
            /// <summary>
            /// Looks up a localized string similar to Warning.
            /// </summary>
            internal const String MessageDialogWarningTitle = "MessageDialogWarningTitle";
            /// <summary>
            /// Looks up a localized string similar to Yes.
            /// </summary>
            internal const String MessageDialogYesButton = "MessageDialogYesButton";
            /// <summary>
            /// Looks up a localized string similar to The operation did not contain the item it was supposed to be a result for..
            /// </summary>
            internal const String NoCurrentItem = "NoCurrentItem";
            /// <summary>
            /// Looks up a localized string similar to The object {0} is not defined within a view..
            /// </summary>
            internal const String ObjectNotWithinAView = "ObjectNotWithinAView";
            /// <summary>
            /// Looks up a localized string similar to An error was encountered while attempting to overwrite the design..
            /// </summary>
            internal const String OverwriteFailed = "OverwriteFailed";
            /// <summary>
            /// Looks up a localized string similar to A style for {0} has already been defined on this
            /// renderer..
            /// </summary>
            internal const String RendererStyleAlreadyDefined = "RendererStyleAlreadyDefined";
            /// <summary>
            /// Looks up a localized string similar to A style for {0} was not defined on this renderer..
            /// </summary>
            internal const String RendererStyleNotDefined = "RendererStyleNotDefined";
            /// <summary>
            /// Looks up a localized string similar to The resource file {0} was not found..
            /// </summary>
            internal const String ResourceFileNotFound = "ResourceFileNotFound";
            /// <summary>
            /// Looks up a localized string similar to The operation was not an error. Check for success before calling PotentialError..
            /// </summary>
            internal const String ResultIsNotAnError = "ResultIsNotAnError";
            /// <summary>
            /// Looks up a localized string similar to The design could not be saved..
            /// </summary>
            internal const String SaveFailed = "SaveFailed";
            /// <summary>
            /// Looks up a localized string similar to The design has been modified externally. Do you want to overwrite the changes?.
            /// </summary>
            internal const String TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges = "TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges";
            /// <summary>
            /// Looks up a localized string similar to The given file does not belong to the subscription..
            /// </summary>
            internal const String TheGivenFileDoesNotBelongToTheSubscription = "TheGivenFileDoesNotBelongToTheSubscription";
            /// <summary>
            /// Looks up a localized string similar to Unable to open the file. The file is not of a supported type..
            /// </summary>
            internal const String UnableToOpenFileContentIsNotSupported = "UnableToOpenFileContentIsNotSupported";
            internal const String UnknownFileType = "UnknownFileType";
            /// <summary>
            /// Looks up a localized string similar to The root of the Project has not been loaded..
            /// </summary>
            internal const String UserRootNotLoaded = "UserRootNotLoaded";
            /// <summary>
            /// Looks up a localized string similar to The selected file has unsaved changes and must be saved before closing..
            /// </summary>
            internal const String YouHaveUnsavedChangesSaveBeforeClosing = "YouHaveUnsavedChangesSaveBeforeClosing";
            /// <summary>
            /// Looks up a localized string similar to © {0} Infragistics. All rights reserved..
            /// </summary>
            internal const String PdfExporterFootNote = "PdfExporterFootNote";
        }

        internal static Object InternalSyncObject
        {
            get
            {
                if (object.ReferenceEquals(_internalSyncObject, null))
                {
                    Interlocked.CompareExchange(ref _internalSyncObject, new Object(), null);
                }
                return _internalSyncObject;
            }
        }

        private static ResourceManager _resourceManager;
        private static Object _internalSyncObject;
        private static CultureInfo _resourceCulture;

        internal SR()
        { }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(_resourceManager, null))
                {
                    Monitor.Enter(InternalSyncObject);
                    try
                    {
                        if (object.ReferenceEquals(_resourceManager, null))
                        {
                            Interlocked.Exchange(ref _resourceManager, new ResourceManager("Infragistics.Prototypes.Services.SR", typeof(SR).Assembly));
                        }
                    }
                    finally
                    {
                        Monitor.Exit(InternalSyncObject);
                    }
                }
                return _resourceManager;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using case strongly typed resources.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return _resourceCulture;
            }
            set
            {
                _resourceCulture = value;
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The asynchronous operation failed..
        /// </summary>
        internal static string AsyncOperationFailed
        {
            get
            {
                return ResourceManager.GetString("AsyncOperationFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Duplicate.
        /// </summary>
        internal static string Duplicate
        {
            get
            {
                return ResourceManager.GetString("Duplicate", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to An error was encountered exporting TestTestPage:
        ///{0}.
        /// </summary>
        internal static string ExportErrorMessage
        {
            get
            {
                return ResourceManager.GetString("ExportErrorMessage", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The file must have content before it can be saved..
        /// </summary>
        internal static string FileDoesNotHaveContent
        {
            get
            {
                return ResourceManager.GetString("FileDoesNotHaveContent", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to An internal error was encountered..
        /// </summary>
        internal static string InteralError
        {
            get
            {
                return ResourceManager.GetString("InteralError", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Cancel.
        /// </summary>
        internal static string MessageDialogCancelButton
        {
            get
            {
                return ResourceManager.GetString("MessageDialogCancelButton", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Confirmation.
        /// </summary>
        internal static string MessageDialogConfirmationTitle
        {
            get
            {
                return ResourceManager.GetString("MessageDialogConfirmationTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Error.
        /// </summary>
        internal static string MessageDialogErrorTitle
        {
            get
            {
                return ResourceManager.GetString("MessageDialogErrorTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to No.
        /// </summary>
        internal static string MessageDialogNoButton
        {
            get
            {
                return ResourceManager.GetString("MessageDialogNoButton", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to OK.
        /// </summary>
        internal static string MessageDialogOkButton
        {
            get
            {
                return ResourceManager.GetString("MessageDialogOkButton", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Warning.
        /// </summary>
        internal static string MessageDialogWarningTitle
        {
            get
            {
                return ResourceManager.GetString("MessageDialogWarningTitle", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Yes.
        /// </summary>
        internal static string MessageDialogYesButton
        {
            get
            {
                return ResourceManager.GetString("MessageDialogYesButton", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The operation did not contain the item it was supposed to be a result for..
        /// </summary>
        internal static string NoCurrentItem
        {
            get
            {
                return ResourceManager.GetString("NoCurrentItem", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The object {0} is not defined within a view..
        /// </summary>
        /// <remarks>
        ///		arg0.ToString()
        /// </remarks>
        internal static string ObjectNotWithinAView(object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ObjectNotWithinAView", _resourceCulture), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to An error was encountered while attempting to overwrite the design..
        /// </summary>
        internal static string OverwriteFailed
        {
            get
            {
                return ResourceManager.GetString("OverwriteFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to A style for {0} has already been defined on this
        /// renderer..
        /// </summary>
        internal static string RendererStyleAlreadyDefined
        {
            get
            {
                return ResourceManager.GetString("RendererStyleAlreadyDefined", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to A style for {0} was not defined on this renderer..
        /// </summary>
        internal static string RendererStyleNotDefined
        {
            get
            {
                return ResourceManager.GetString("RendererStyleNotDefined", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The resource file {0} was not found..
        /// </summary>
        /// <remarks>
        ///		arg0.ToString()
        /// </remarks>
        internal static string ResourceFileNotFound(object arg0)
        {
            return string.Format(_resourceCulture, ResourceManager.GetString("ResourceFileNotFound", _resourceCulture), arg0);
        }

        /// <summary>
        /// Looks up a localized string similar to The operation was not an error. Check for success before calling PotentialError..
        /// </summary>
        internal static string ResultIsNotAnError
        {
            get
            {
                return ResourceManager.GetString("ResultIsNotAnError", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The design could not be saved..
        /// </summary>
        internal static string SaveFailed
        {
            get
            {
                return ResourceManager.GetString("SaveFailed", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The design has been modified externally. Do you want to overwrite the changes?.
        /// </summary>
        internal static string TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges
        {
            get
            {
                return ResourceManager.GetString("TheDesignHasBeenModifiedExternallyDoYouWantToOverwriteTheChanges", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The given file does not belong to the subscription..
        /// </summary>
        internal static string TheGivenFileDoesNotBelongToTheSubscription
        {
            get
            {
                return ResourceManager.GetString("TheGivenFileDoesNotBelongToTheSubscription", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Unable to open the file. The file is not of a supported type..
        /// </summary>
        internal static string UnableToOpenFileContentIsNotSupported
        {
            get
            {
                return ResourceManager.GetString("UnableToOpenFileContentIsNotSupported", _resourceCulture);
            }
        }

        internal static string UnknownFileType
        {
            get
            {
                return ResourceManager.GetString("UnknownFileType", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The root of the Project has not been loaded..
        /// </summary>
        internal static string UserRootNotLoaded
        {
            get
            {
                return ResourceManager.GetString("UserRootNotLoaded", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to The selected file has unsaved changes and must be saved before closing..
        /// </summary>
        internal static string YouHaveUnsavedChangesSaveBeforeClosing
        {
            get
            {
                return ResourceManager.GetString("YouHaveUnsavedChangesSaveBeforeClosing", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to of.
        /// </summary>
        internal static string PdfExporterOf
        {
            get
            {
                return ResourceManager.GetString("PdfExporterOf", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Viewing.
        /// </summary>
        internal static string PdfExporterViewing
        {
            get
            {
                return ResourceManager.GetString("PdfExporterViewing", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Project.
        /// </summary>
        internal static string PdfExporterProject
        {
            get
            {
                return ResourceManager.GetString("PdfExporterProject", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to Table of Contents.
        /// </summary>
        internal static string PdfExporterTableOfContents
        {
            get
            {
                return ResourceManager.GetString("PdfExporterTableOfContents", _resourceCulture);
            }
        }

        /// <summary>
        /// Looks up a localized string similar to © {0} Infragistics. All rights reserved..
        /// </summary>
        internal static string PdfExporterFootNote
        {
            get
            {
                return ResourceManager.GetString("PdfExporterFootNote", _resourceCulture);
            }
        }
    }
}

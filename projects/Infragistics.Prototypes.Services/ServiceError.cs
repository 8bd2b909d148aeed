namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Enumerates known services faults in the shell providing that data.
    /// </summary>
    public enum ServiceError
    {
        /// <summary>
        /// The unhandled error
        /// </summary>
        UnhandledError,

        /// <summary>
        /// The cannot overwrite open document
        /// </summary>
        CannotOverwriteOpenDocument,
        
        /// <summary>
        /// A document was requested whose version is not supported. In this release, the document must be at least of version 2.0 which 
        /// corresponds to the version build in Indigo Studio March Thunder 1.0 and the Indigo SMB 2009 release
        /// </summary>
        DocumentVersionNotSupported,

        /// <summary>
        /// A document was requested, found, and its version was supported, partially, but the document migration failed.
        /// </summary>
        DocumentMigrationFailed,

        /// <summary>
        /// The document type is not supported
        /// </summary>
        DocumentTypeIsNotSupported,
        
        /// <summary>
        /// The document does not exist
        /// </summary>
        DocumentDoesNotExist,

        /// <summary>
        /// A whole project  was requested, its supported, but a migration before opening the project is required.
        /// </summary>
        ProjectVersionMigrationRequired,

        /// <summary>
        /// An attempt was made to perform an action on a document that's not expected to be open, such as marking it as modified,
        /// saving it, etc.
        /// </summary>
        DocumentIsNotOpened,

        /// <summary>
        /// The document was wanted to be closed, saved, disposed, etc, but it's modified.
        /// </summary>
        DocumentWasModified,

        /// <summary>
        /// The operation or service requested is currently not supported.
        /// </summary>
        NotSupported,

        /// <summary>
        /// Attempted to perform an action on a disposed service.
        /// </summary>
        ServiceDisposed,

        /// <summary>
        /// Attempted to perform an async action in a service that was cancelled at user's request.
        /// </summary>
        RequestCanceled,

        /// <summary>
        /// Attempted to perform an action, such as saving, duplicating or migrating a file, but a file
        /// with the same name was found at the target location.
        /// </summary>
        DocumentAlreadyExists,

        /// <summary>
        /// The whole project file is corrupted.
        /// </summary>
        ProjectFileIsCorrupted,
        Unexpected,
        Unknown,
        ProjectOrItemMalformed,
        ErrorOpeningDocument,
        FileUnsupportedWithoutLicense,
        ProjectCouldNotBeOpened,
        FileAccess,
        NetworkError,
        UnlicensedDocumentType,
        // Names that the shell's open handlers give DocumentDoesNotExist.
        FilePathNotFound = DocumentDoesNotExist,
        FileDoesNotExists = DocumentDoesNotExist,
        // The shell's open handler's names for the failures the services raise: a project left at its older
        // version, a document (project too) whose migration failed, a screen part opened without the license.
        ProjectRequireMigrationToCurrentVersion = ProjectVersionMigrationRequired,
        ProjectMigrationFailed = DocumentMigrationFailed,
        LicensingError = UnlicensedDocumentType
    }
}

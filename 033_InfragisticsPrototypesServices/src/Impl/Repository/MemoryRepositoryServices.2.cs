using System;
using System.Collections.Generic;
using System.IO;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
	/// <summary>
	/// Implements the repository in-memory, without allowing persistency.
	/// </summary>
	public sealed class MemoryRepositoryServices : IRepositoryServices, IDisposable
	{
		#region Private Data Members

		private readonly Dictionary<DocRef, DataObject> _fileDataObjectMapping;
		private readonly Dictionary<DocRef, DataMemoryDocument> _openDocuments;

		private readonly UserRoot _userRoot;
		private readonly DocumentTransactionManager _transactionManager = new DocumentTransactionManager { Autocommit = true };

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="MemoryRepositoryServices" /> class.
		/// </summary>
		public MemoryRepositoryServices( )
		{
			_fileDataObjectMapping = new Dictionary<DocRef, DataObject>( );
			_openDocuments = new Dictionary<DocRef, DataMemoryDocument>( );

			_userRoot = CreateNewUserRoot( );
			// The user root is put under the auto-committing transaction manager so that its
			// changes are tracked like those of open documents.
			_transactionManager.Manage( new DataDocument<UserRoot>( _userRoot ) );
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Indicates whether a transaction is currently in progress.
		/// </summary>
		public bool IsTransactionInProgress
		{
			get { return _transactionManager.InProgress; }
		}

		/// <summary>
		/// Gets the auto-recover services.
		/// </summary>
		public IAutoRecoverServices AutoRecoverServices { get; private set; }

		#endregion

		#region IRepositoryServices

		/// <summary>
		/// Reads the user root from the repository.
		/// </summary>
		/// <param name="userRootId">The user root identifier.</param>
		/// <param name="callback">The function that should be called to when the operation has completed.</param>
		public void GetUserRoot( string userRootId, AsyncCallback<UserRoot> callback )
		{
			// The identifier is ignored. Every caller gets the single root created in the
			// constructor.
			callback.Ok( _userRoot );
		}

		/// <summary>
		/// Creates a new file in the workspace at the specified path. The path and the name are part of the specified File object.
		/// If the document cannot be created it would throw an exception.
		/// </summary>
		/// <remarks>
		/// Clients are responsible for catching exception and processing them.
		/// This method sets the File.Content if its Path is correctly specified.
		/// </remarks>
		/// <param name="file">The file information for the new Document.</param>
		/// <param name="content"> object to write </param>
		/// <param name="options">Options that should be verified by the operation to better open the document.</param>
		public DocRef Create( File file, RepositoryOptions options, DataObject content )
		{
			File.SetSource( content, file );
			DocRef contentRef = BuildReference( file );
			// The callback is null, so the reference is returned here instead. Both overloads
			// build it the same way from the file.
			this.Create( file, options, content, null) ;
			return contentRef;
		}

		/// <summary>
		/// Creates a new file in the workspace at the specified path. The path and the name are part of the specified File object.
		/// If the document cannot be created it would throw an exception.
		/// </summary>
		/// <param name="file">The file information for the new Document.</param>
		/// <param name="content"> object to write </param>
		/// <param name="options">Options that should be verified by the operation to better open the document.</param>
		/// <remarks>
		/// This method sets the File.Content if its Path is correctly specified.
		/// </remarks>
		/// <param name="callback">The function that should be called when the operation has completed.</param>
		public void Create( File file, RepositoryOptions options, DataObject content, AsyncCallback<DocRef> callback )
		{
			// The content is tied to the file before the reference is built, and again after it is
			// stored, so the content always points back at this file whichever copy the caller
			// keeps.
			File.SetSource( content, file );
			DocRef contentRef = BuildReference( file );

			// Save a copy of the object in our primary location
			DataObject serializableContent = options.IsAutoSave ? content : content.Clone( true );
			file.IsNew = true;
			// The indexer replaces any earlier content stored under the same reference instead of
			// throwing.
			_fileDataObjectMapping[contentRef] = serializableContent;

			File.SetSource( content, file );
			DocRef.SetDocumentId( content, contentRef );

			// A detached document is stored but never registered as open. Later lookups by
			// reference (size, modification time, MarkAsModified) treat it as not open.
			if ( options.IsDetached == false )
			{
				var document = new DataMemoryDocument( content );
				_transactionManager.Manage( document );

				// We keep track or the open document
				_openDocuments.Add( contentRef, document );
			}

			if ( callback != null)
			{
				callback.Ok( contentRef );
			}
		}

		/// <summary>
		/// Adds the file in the memory repository.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="content">The content.</param>
		public void AddFile( File file, DataObject content )
		{
			if ( file.Content == null )
			{
				file.Content = this.BuildReference( file );
			}

			// Content whose reference is already stored is ignored, so the first registration
			// wins.
			if ( !_fileDataObjectMapping.ContainsKey( file.Content ) )
			{
				// ignore the Document the data are in, I don't know why!
				var document = new DataMemoryDocument( content );

				// Every object in the added content gets a fresh UUID before it is stored.
				foreach ( DataObject obj in document.GetObjects( ) )
				{
					DataId.GenerateUuid( obj );
				}

				_fileDataObjectMapping.Add( file.Content, content );
			}
		}

		/// <summary>
		/// Loads the content of the file specified with the load result.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="options">Options that should be verified by the operation to better open the document.</param>
		/// <param name="callback">The function that should be called when the operation has completed.</param>
		public void Load( File file, RepositoryOptions options, AsyncCallback<LoadResult> callback )
		{
			// The file is linked to the loaded root object only on success. The caller's callback
			// runs in both cases.
			this.Load( this.BuildReference( file ), options, ( result ) =>
			{
				if ( result.Succeeded )
				{
					File.SetSource( result.Data.DataObject, file );
				}
				callback( result );
			} );
		}

		/// <summary>
		/// Loads the content of the file specified with the load result.
		/// </summary>
		/// <param name="reference">The reference to the file to open.</param>
		/// <param name="options">Options that should be verified by the operation to better open the document.</param>
		/// <param name="callback">The function that should be called when the operation has completed.</param>
		public void Load( DocRef reference, RepositoryOptions options, AsyncCallback<LoadResult> callback )
		{
			DataObject serializableContent;

			if ( !_fileDataObjectMapping.TryGetValue( reference, out serializableContent ) )
			{
				callback.Error( ServiceError.DocumentDoesNotExist );
				return;
			}

			DataMemoryDocument document;
			// An attached load returns the document that is already open for this reference, so
			// repeated loads share one root object instead of creating copies.
			if ( !options.IsDetached )
			{
				// We have a main document (else) and we should only return it
				if ( !_openDocuments.TryGetValue( reference, out document ) )
				{
					// With auto-save, the document wraps the stored object itself and is not
					// handed to the transaction manager. Without it, a clone is wrapped and
					// managed, which keeps the stored copy unchanged until Save.
					if ( options.IsAutoSave )
					{
						document = new DataMemoryDocument( serializableContent );
					}
					else
					{
						document = new DataMemoryDocument( serializableContent.Clone( true ) );
						_transactionManager.Manage( document );
					}
					_openDocuments.Add( reference, document );
				}
			}
			else
			{
				DataObject data;
				// A detached load clones the open document when there is one, so it includes
				// unsaved edits. Otherwise it clones the stored copy. The result is managed but
				// not registered as open.
				if ( _openDocuments.TryGetValue( reference, out document ) )
				{
					data = document.RootObject.Clone( true );
				}
				else
				{
					data = serializableContent.Clone( true );
				}

				document = new DataMemoryDocument( data );
				_transactionManager.Manage( document );
			}

			DataObject data2 = document.RootObject;
			DocRef.SetDocumentId( data2, reference );

			CommonRepositoryServices.TryLoadingScreenPartsOnContentLoaded(
				this,
				options,
				data2,
				x =>
				{
					if ( x.Succeeded )
					{
						// IsNew is always true here, even for content that was saved before.
						callback.Ok( new LoadResult { DataObject = x.Data, IsNew = true } );
					}
					else
					{
						callback.Error( x );
					}
				},
				false );
		}

		/// <summary>
		/// Saves a data object to the specified stream.
		/// </summary>
		/// <param name="content">The data object to save.</param>
		/// <param name="stream">The stream to which to write.</param>
		/// <param name="customWriterSettings">An optional saving configuration.</param>
		public void SaveToStream( DataObject content, StreamWriter stream, DataXmlWriterSettings customWriterSettings = null )
		{
			// When no settings are passed, indented XML settings are used.
			DataXmlWriter.Save( content, stream, customWriterSettings ?? new DataXmlWriterSettings( true, DataXmlFormat.XmlIndented, true ) );
		}

		/// <summary>
		/// Saves the specified document.
		/// </summary>
		/// <param name="reference">The reference to serialize to.</param>
		/// <param name="data">The document to serialize.</param>
		/// <remarks>This method doesn't update the underlying document because the client is supposed to save the root object in the document.</remarks>
		public void Save( DocRef reference, DataObject data )
		{
		}

		/// <summary>
		/// Saves the specified document.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <param name="content">The content</param>
		/// <param name="callback">The function that should be called when the operation has completed.</param>
		/// <param name="overwrite">if true the save operation will overwrite an existing document</param>
		public void Save( File file, DataObject content, bool overwrite, AsyncCallback callback )
		{
			DocRef oldReference = DocRef.GetDocumentId( content );
			DocRef newReference = BuildReference( file );
			Project project = content as Project;

			// Projects skip the open-document check and the index update. Only their file metadata
			// is changed below.
			if ( project == null && !_openDocuments.ContainsKey( oldReference ) )
			{
				callback.Error( ServiceError.DocumentIsNotOpened );
				return;
			}

			// Saving under a different name must not replace another document that is currently
			// open.
			if ( oldReference != newReference && _openDocuments.ContainsKey( newReference ) )
			{
				callback.Error( ServiceError.CannotOverwriteOpenDocument );
				return;
			}

			// Update the index in our dictionary
			if ( project == null )
			{
				// The old entry is removed before the new one is written. When both references are
				// equal, the document therefore stays indexed under the same key.
				_openDocuments.Remove( oldReference );
				_openDocuments[newReference] = this.GetOwnerDocument( content ) as DataMemoryDocument;

				_fileDataObjectMapping.Remove( oldReference );
				// A deep clone is stored, so later edits to the open content do not reach the
				// saved copy until the next Save.
				_fileDataObjectMapping[newReference] = content.Clone( true );

				DocRef.SetDocumentId( content, newReference );
			}

			File.SetSource( content, file );
			file.Content = newReference;
			file.IsNew = false;

			callback.Ok( );
		}

		/// <summary>
		/// Closes the document at the specified reference.
		/// </summary>
		/// <param name="reference">The reference to the file being closed.</param>
		/// <param name="disposeDocument">Flag whether the document should be disposed on close.</param>
		public void Close( DocRef reference, bool disposeDocument = true )
		{
			// This only drops the open-document entry. The stored content stays loadable, and
			// disposeDocument has no effect here.
			_openDocuments.Remove( reference );
		}

		/// <summary>
		/// Deletes the file specified by its inner description.
		/// </summary>
		/// <param name="reference">The reference to the file being deleted.</param>
		public void Delete( DocRef reference )
		{
			// This removes only the stored copy. A document that is still open under this
			// reference stays in the open index.
			_fileDataObjectMapping.Remove( reference );
		}

		/// <summary>
		/// Builds the reference to the specified file.
		/// </summary>
		/// <param name="file">The file.</param>
		/// <returns>
		/// The file reference.
		/// </returns>
		public DocRef BuildReference( File file )
		{
			// An existing Content reference always wins. A new reference is built from the
			// relative path and the root folder name, and the folder part is null when the file
			// has no root folder.
			return file.Content ?? new DocRef( file.RelativePath, file.RootFolder != null ? file.RootFolder.FullName : null );
		}

		/// <summary>
		/// Builds a <see cref="File"/> object from the specified reference.
		/// </summary>
		/// <param name="reference">A reference to a document.</param>
		/// <returns>The file to which the reference points.</returns>
		public File BuildFile( DocRef reference )
		{
			return null;
		}

		/// <summary>
		/// Gets the owner document for the specified DataObject.
		/// </summary>
		/// <param name="obj">The <see cref="DataObject"/> to retrieve the owner data document.</param>
		public DataDocument GetOwnerDocument( DataObject obj )
		{
			return DocumentTransactionManager.GetOwnerDocument( obj );
		}

		/// <summary>
		/// Shutdowns the repository server. This is the way a developer can ask the repository server to end its session.
		/// </summary>
		/// <param name="callback">The function that should be called to when the operation has completed.</param>
		public void Shutdown( AsyncCallback callback )
		{
			callback.Ok( );
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose( )
		{
		}

		/// <summary>
		/// Gets the last modification date of the document specified by the input reference.
		/// </summary>
		/// <param name="reference">The document reference for which its last modification date should be retrieved.</param>
		public DateTime GetLocalModificationTime( DocRef reference )
		{
			DataMemoryDocument document;
			if ( _openDocuments.TryGetValue( reference, out document ) )
			{
				// MinValue means no change has been recorded, so the document's creation time is
				// reported instead. A reference that is not open yields MinValue.
				var modificationDate = DocumentTransactionManager.GetLastModificationTime( document.RootObject );
				if ( modificationDate == DateTime.MinValue )
				{
					return document.CreationDate;
				}
				return modificationDate;
			}
			return DateTime.MinValue;
		}

		/// <summary>
		/// Executes immediately a save to check for errors.
		/// </summary>
		/// <param name="forced">Flag indicating whether the save operation should be forcibly performed.</param>
		public void Flush( bool forced = false )
		{
		}

		/// <summary>
		/// Gets the size of the document.
		/// </summary>
		/// <param name="reference">An reference to the DataDocument on what size should be calculated</param>
		/// <returns>the size of the document or -1 if the document is not open</returns>
		public long GetContentSize( DocRef reference )
		{
			DataMemoryDocument document;
			if ( _openDocuments.TryGetValue( reference, out document ) )
			{
				// The size is the character count of the XML string, not a byte count.
				var xml = document.ToXml( );
				return xml.Length;
			}
			return -1;
		}


		public void LoadParentProject( DocRef reference, AsyncCallback<LoadResult> callback )
		{
		}

		public void RenameDocument( string updatedItemName, File originalFile, DataObject content, AsyncCallback<File> callback )
		{
			Project parentFolder = originalFile.ParentFolder as Project;
			File file = null;
			// In a project for loose files, the new name is appended to the absolute path of the
			// original file. Otherwise the bare name is used inside the same parent folder.
			if ( parentFolder != null && parentFolder.IsForLooseFiles )
			{
				file = new File( originalFile.ParentFolder, FileExtensions.GetAbsolutePath( originalFile.FullName ) + FileExtensions.Separator + updatedItemName );
			}
			else
			{
				file = new File( originalFile.ParentFolder, updatedItemName );
			}
			DocRef newReference = this.BuildReference( file );
			DocRef documentId = DocRef.GetDocumentId( content );

			// Renaming onto the reference of another open document is refused. The new File is
			// removed from the parent folder's file list before the error is reported.
			if ( documentId != newReference && _openDocuments.ContainsKey( newReference ) )
			{
				file.ParentFolder.Files.Remove( file );
				callback.Error( ServiceError.CannotOverwriteOpenDocument );
				return;
			}

			try
			{
				// Delete the file - this will remove it from the repo & recent docs
				if ( !originalFile.IsNew )
				{
					try
					{
						this.Delete( originalFile.Content );
						file.IsNew = false;
						originalFile.IsNew = false;
					}
					catch ( Exception ex )
					{
						callback.Error( ex );
					}
				}

				file.Content = newReference;

				// update content meta data
				DocRef.SetDocumentId( content, newReference );

				// update mapping
				var doc = _openDocuments[documentId];
				_openDocuments.Remove( documentId );
				_openDocuments.Add( newReference, doc );
				File.SetSource( content, file );

				// Remove original from project
				originalFile.ParentFolder.Files.Remove( originalFile );

				callback.Ok( file );
			}
			catch ( Exception ex )
			{
				callback.Error( ex );
			}
		}

		public void RenameProject( string updatedProjectName, Project originalProject, AsyncCallback<File> callback )
		{
			callback.Ok( originalProject.ProjectFile );
		}

		/// <summary>
		/// Deletes the file specified.
		/// </summary>
		/// <param name="file">The file to delete.</param>
		public void Delete( File file )
		{
			_fileDataObjectMapping.Remove( file.Content );
		}

		/// <summary>
		/// Undoes the delete of the specified File.
		/// </summary>
		/// <param name="rootFolder">The parent folder of the file being deleted.</param>
		/// <param name="file">The File that needs to be restored</param>
		public void UndoDelete( Folder rootFolder, File file )
		{
			return;
		}

		/// <summary>
		/// Adds the specified File to the project by physically moving it into the project folder.
		/// </summary>
		/// <param name="project">The project: its rootfolder is in effect perfromed.</param>
		/// <param name="file">The file which will be told to move itself in the project's folder.</param>
		public void AddFile( Project project, File file )
		{
			return;
		}

		/// <summary>
		/// Returns the stream of files available for a specified folder
		/// </summary>
		/// <param name="rootFolder">The folder which will be checked for files</param>
		/// <returns>The enumerable stream of files</returns>
		public IEnumerable<File> GetFiles( Folder rootFolder )
		{
			return new List<File>( );
		}

		public void SaveDataObject( FileInfo fullName, DataObject dataObject )
		{
			throw new NotImplementedException( );
		}

		public DataObject LoadDataObject( FileInfo fileInfo, string projectRootPath )
		{
			throw new NotImplementedException( );
		}

		public void RenameOpenDocument( DocRef oldRef, DocRef newRef )
		{
			throw new NotImplementedException( );
		}

		/// <summary>
		/// Marks the document as modified.
		/// </summary>
		/// <param name="reference">The reference of the document object.</param>
		public void MarkAsModified( DocRef reference )
		{
			DataMemoryDocument document;
			if ( !_openDocuments.TryGetValue( reference, out document ) )
			{
				// This only checks that the document is open. A document that is open is left
				// unchanged.
				throw DataContract.RaiseArgumentException( "reference", "Document '{0}' is not opened", reference );
			}
		}

		#endregion

		private static UserRoot CreateNewUserRoot( )
		{
			// The profile is created empty, so callers can read it without a null check.
			return new UserRoot
			{
				// Create a default profile with no account info
				Profile = new Profile( )
			};
		}
	}

	/// <summary>
	/// Represent a memory DataDocument
	/// </summary>
	class DataMemoryDocument : DataDocument
	{
		/// <summary>
		/// Initializes a new document around the specified root object.
		/// </summary>
		/// <param name="rootObject"></param>
		public DataMemoryDocument( DataObject rootObject )
			: base( rootObject )
		{
			// Stored in UTC. GetLocalModificationTime falls back to this value when no
			// modification has been recorded.
			CreationDate = DateTime.UtcNow;
		}

		/// <summary>
		/// Gets the creation date.
		/// </summary>
		/// <value>The creation date.</value>
		public DateTime CreationDate { get; set; }
	}
}

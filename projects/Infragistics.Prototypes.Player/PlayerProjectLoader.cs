/*
 * Reads a zipped prototype into the repository for playback. OpenProject clears the earlier
 * collections, then ExtractZipFile sorts the entries. Folders go into a map keyed by path, asset
 * files are kept as raw bytes, the project file becomes a Project, and other XML entries become
 * View screens, either top-level or inside a folder. OpenProject then creates the project and
 * screen files as detached repository entries, opens the project and links the folders into a
 * tree. The asset bytes stay until the next OpenProject, so OpenAsset serves images from the last
 * archive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Services;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Player
{
	public class PlayerProjectLoader
	{
		private readonly IEnvironmentServices _environment;
		private readonly IRepositoryServices _repository;

		private readonly Dictionary<string, Folder> _folders;
		private readonly List<Tuple<File, View>> _screens;
		private readonly List<Tuple<string, View>> _topLevelScreens;
		private readonly Dictionary<string, byte[]> _assets;

		private readonly DataXmlReaderSettings _readerSettings;

		private Project _currentProject;
		private File _currentProjectFile;

		public PlayerProjectLoader(IEnvironmentServices environment, IRepositoryServices repository)
		{
			_environment = environment;
			_repository = repository;
			_folders = new Dictionary<string, Folder>();
			_screens = new List<Tuple<File, View>>();
			_topLevelScreens = new List<Tuple<string, View>>();
			_assets = new Dictionary<string, byte[]>( StringComparer.OrdinalIgnoreCase );
			_readerSettings = new DataXmlReaderSettings
			{
				IgnoreUnexisting = new[] { DataXmlIgnore.AllExtensionProperties() },
				ForceMigrationCheck = true
			};
		}

		/// <summary>
		/// When no project has been read, this returns null and leaves home null; otherwise home is
		/// the first start screen, and First throws if the project lists none.
		/// </summary>
		public Project OpenProject( Stream fileStream, string baseUrlForImages, out DocRef home )
		{
			_folders.Clear();
			_screens.Clear();
			_topLevelScreens.Clear();
			_assets.Clear();

			ExtractZipFile( fileStream, baseUrlForImages );
			home = null;

			if( _currentProject != null )
			{
				//project file
				_repository.Create(_currentProjectFile, RepositoryOptions.Detached, _currentProject );
				foreach(var screen in _topLevelScreens)
				{
					var docRef = new DocRef( FileExtensions.Separator + screen.Item1 );
					_repository.Create(new File( _currentProject, screen.Item1, docRef, false ), RepositoryOptions.Detached, screen.Item2);
				}
				//pages
				foreach( var screenTuple in _screens )
				{
					_repository.Create( screenTuple.Item1, RepositoryOptions.Detached, screenTuple.Item2 );
				}

				_environment.Workspace.UserRoot = new UserRoot
				                                    {
				                                    	Profile = new Profile()
				                                    };

				_environment.OpenAndActivate( _currentProjectFile, null, null, true );

				//take the start screen
				home = ToPlatformSpecific( _currentProject.StartScreens.First() );
				// Linking happens here rather than during extraction because the project file can
				// appear anywhere in the archive, and root folders need the project to attach to.
				LinkFolders();
			}
			return _currentProject;
		}

		/// <summary>
		/// Opens the image of the last opened archive at the given project-relative path (either separator), or returns null.
		/// </summary>
		public Stream OpenAsset( string path )
		{
			byte[] data;
			// The lookup drops a leading slash, accepts either separator and ignores case, so
			// \img\a.png finds the key img/a.png; the stream is read-only over the stored bytes.
			return _assets.TryGetValue( path.Replace( '\\', '/' ).TrimStart( '/' ), out data ) ? new MemoryStream( data, false ) : null;
		}

		private DocRef ToPlatformSpecific( DocRef docRef )
		{
			// Both separators become FileExtensions.Separator, so the start screen reference takes
			// the same form the screen files were created with.
			return new DocRef( docRef.Source.Replace( "/", FileExtensions.Separator ).Replace( "\\", FileExtensions.Separator ) );
		}

		private void ExtractZipFile( Stream inputFile, string baseUrlForImages )
		{
			using( var zip = new ZipFile( inputFile ) )
			{
				foreach( ZipEntry entry in zip )
				{
					string entryName = entry.FileName;
					if( entry.IsDirectory )
					{
						UpdateFolders( entryName );
					}
					else
					{
						//it is a file
						string name = GetFileName( entryName );
						// Each file also registers its directory chain, so a folder exists even
						// when the archive has no entry for it; parentFolder is null for
						// root-level files.
						Folder parentFolder = UpdateFolders( GetDirectory( entryName ) );

						// The project's images (its assets folder) are kept as they are, for the image services.
						if( Project.IsAssetFolder( GetDirectory( entryName ) ) )
						{
							// The asset bytes are copied out now because the entry can only be
							// read while the archive is open.
							using( var source = entry.OpenReader() )
							using( var data = new MemoryStream() )
							{
								source.CopyTo( data );
								_assets[ entryName.Replace( '\\', '/' ) ] = data.ToArray();
							}
							continue;
						}

						using( var reader = new StreamReader( entry.OpenReader() ) )
						{
							//the project file
							if( entryName.EndsWith( Project.FileExtension, StringComparison.OrdinalIgnoreCase ) )
							{
								_currentProjectFile = new File( new Folder(), name, new DocRef( FileExtensions.Separator + name, baseUrlForImages ), false );
								_currentProject = DataXmlReader.Load<Project>( new StringReader( reader.ReadToEnd() ), _readerSettings );
							}
							else
							{
								//here thumbnails and other content can appear, filter them out
								View dataObject;
								try
								{
									// XML that is not a View becomes null through the as cast and
									// is skipped, just like non-XML entries.
									dataObject = DataXmlReader.Load<DataObject>( new StringReader( reader.ReadToEnd() ), _readerSettings ) as View;
								}
								catch( XmlException )
								{
									// Not XML (a thumbnail image or other binary content).
									dataObject = null;
								}
								if(dataObject!=null)
								{
									// Screens in folders keep their full entry path in the
									// reference; root-level screens get their File only in
									// OpenProject, where the project becomes their owner.
									if( parentFolder != null )
									{
										var f = new File( parentFolder, name, new DocRef( FileExtensions.Separator + entryName.Replace("/", FileExtensions.Separator) ), false );
										_screens.Add( new Tuple<File, View>( f, dataObject ) );
									}
									else
									{
										_topLevelScreens.Add( new Tuple<string, View>( name, dataObject ) );
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the text after the last separator, so a/b/c.xml gives c.xml; a name with no
		/// separator, or with one only at index 0, is returned whole.
		/// </summary>
		private string GetFileName( string entryName )
		{
			int i = entryName.LastIndexOfAny( new[] { '/', '\\' } );
			if( i > 0 )
			{
				return entryName.Substring( i + 1, ( entryName.Length - i - 1 ) );
			}
			return entryName;
		}

		/// <summary>
		/// For example, a/b/c.xml gives a/b, and root-level names give an empty string, which
		/// UpdateFolders treats as no folder.
		/// </summary>
		private string GetDirectory( string fileName )
		{
			int i = fileName.LastIndexOfAny( new[] { '/', '\\' } );
			if( i > 0 )
			{
				return fileName.Substring( 0, i );
			}
			return string.Empty;
		}

		/// <summary>
		/// Walks up from the path, creating each missing folder, and returns the folder for the
		/// path itself. It stops at the first known ancestor, whose chain is already registered:
		/// with a and a/b known, a/c creates a/c, finds a and returns a/c. An empty path returns
		/// null.
		/// </summary>
		private Folder UpdateFolders( string entryName )
		{
			Folder result = null;
			while( !string.IsNullOrEmpty( entryName ) )
			{
				Folder currentFolder;
				if( !_folders.TryGetValue( entryName, out currentFolder ) )
				{
					currentFolder = new Folder();
					_folders.Add( entryName, currentFolder );
					if( result == null )
					{
						result = currentFolder;
					}
				}
				else
				{
					if( result != null )
					{
						break;
					}
					result = currentFolder;
					break;
				}
				entryName = GetDirectory( entryName );
			}
			return result;
		}

		/// <summary>
		/// Each folder goes into its parent's Files, or into the project's when its path has no
		/// directory; the parent lookup relies on UpdateFolders having registered every ancestor.
		/// </summary>
		private void LinkFolders()
		{
			foreach( var f in _folders )
			{
				var parent = GetDirectory( f.Key );
				if( string.IsNullOrEmpty( parent ) )
				{
					_currentProject.Files.Add( f.Value );
				}
				else
				{
					_folders[ parent ].Files.Add( f.Value );
				}
			}
		}
	}
}

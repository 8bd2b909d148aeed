/*
 * Image services for the player, which only reads projects: nearly every member throws
 * NotSupportedException, the folder-monitoring calls and CleanSelectorCache do nothing, and
 * ImageChanged drops its handlers. The working part is GetBitmapImage, which turns an image
 * reference into a BitmapImage from one of three sources. It uses the project's embedded flag, the
 * loader's archive assets and the notifier for downloads. The loader is passed as a factory and
 * called on each lookup, so the current loader is used at the time of the call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.FileSystem;

namespace Infragistics.Prototypes.Player
{
	public class PlayerImageServices : IImageServices
	{
		/// <summary>
		/// Receives each bitmap that has to be downloaded, so the loading progress covers web
		/// images only.
		/// </summary>
		private readonly DownloadNotifier _notifier;
		private readonly Func<PlayerProjectLoader> _loader;

		public PlayerImageServices( DownloadNotifier notifier, Func<PlayerProjectLoader> loader )
		{
			_notifier = notifier;
			_loader = loader;
		}

		#region IImageServices Members


		public IFileSystemMonitor FileSystemMonitor
		{
			get { throw new NotSupportedException(); }
		}

		public void SaveImagesFolder( Project project )
		{
			throw new NotSupportedException();
		}

		public ResourceFile ProcessNewImageFile( ResourceFile f, Project activeProject )
		{
			throw new NotSupportedException();
		}

		public string GetAbsoluteImagePathForProject( string relativeToProjectRootImagePath,
													  Project activeProject )
		{
			throw new NotSupportedException();
		}

		public IEnumerable<Model.Files.Image> GetProjectImages( Project project )
		{
			throw new NotSupportedException();
		}

		public void ProcessImageForSerialization( Model.Views.Controls.Image imageToSerialize, Project activeProject )
		{
			throw new NotSupportedException();
		}

		public void ProcessImagesForDeserialization( IEnumerable<Model.Views.Controls.Image> imagesToDeserialize, Project activeProject )
		{
			throw new NotSupportedException();
		}

		public void MonitorImagesFolder( string imageFolder )
		{
			//NOP - we can leave this methods since no folder is monitored in player.
		}

		public void UnmonitorImagesFolder( string imageFolder )
		{
			//NOP - we can leave this methods since no folder is monitored in player.
		}

		public bool EqualFiles( string filePath1, string filePath2 )
		{
			throw new NotSupportedException();
		}

		public void CopyImagesToDestinyFolder( Project originalProject, Project finalProject, IEnumerable<string> images )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Resolves the image by the control's SourcePath, with the control itself as the root
		/// object.
		/// </summary>
		public BitmapImage GetBitmapImage( Model.Views.Controls.Image img, Project project )
		{
			return GetBitmapImage( img.SourcePath, img, project );
		}

		/// <summary>
		/// The screens' images (ResourceFileAndStringToImageSourceConverter): from the package when embedded, else from the
		/// shared project's archive, else from the web beside the project.
		/// </summary>
		public BitmapImage GetBitmapImage( DocRef imageSourcePath,
										   DataObject rootObject,
										   Project project,
										   bool addToCache = true )
		{
			if(imageSourcePath == null)
			{
				return null;
			}

			// Paths are converted to forward slashes for resource URIs, asset keys and web URLs
			// alike; for example, Images\logo.png becomes Images/logo.png.
			string imQualifiedPath = imageSourcePath.FullName.Replace( '\\', '/' );
			BitmapImage bmp;
			Stream asset;

			// Embedded projects read from application resources under the project's embed root;
			// when no resource matches, the bitmap is returned with no source set.
			if(PlayerProjectExtensions.GetIsEmbedded( project ))
			{
				bmp = new BitmapImage();
				imQualifiedPath = PlayerProjectExtensions.GetEmbedRootPath( project ) + "/" + imQualifiedPath;
				var streamResource = Application.GetResourceStream( new Uri( imQualifiedPath, UriKind.Relative ) );
				if(streamResource != null)
				{
					bmp.SetSource( streamResource.Stream );
				}
			}
			else if(( asset = _loader().OpenAsset( imQualifiedPath )) != null)
			{
				// The image was found among the archive's assets, so the bitmap is filled from
				// memory and needs no download.
				bmp = new BitmapImage();
				bmp.SetSource( asset );
			}
			else
			{
				// Otherwise the image is requested relative to the project's content root and
				// handed to the notifier keyed by its path, so a second request for the same path
				// replaces the first in the count.
				var imageFolder = Model.Files.File.GetSource( project ).Content.RootPath;
				bmp = new BitmapImage( new Uri( imageFolder ).Combine( imQualifiedPath ) );
				_notifier.ImageQueued( imQualifiedPath, bmp );
			}

			return bmp;
		}

		public DocRef AddNewImageToImagesFolder( FileInfo imageFile, Project project )
		{
			throw new NotSupportedException();
		}

		public IList<string> GetImagesOfDocuments( Project project, IEnumerable<DataDocument> selectedDocuments )
		{
			throw new NotSupportedException();
		}

		public IFolder GetAssetsFolder( Project project, bool createIfNotExists )
		{
			throw new NotSupportedException();
		}

		public IList<string> GetImages( Project project, IEnumerable<DataObject> objects )
		{
			throw new NotSupportedException();
		}

		public void CleanSelectorCache()
		{
		}

		public void MonitorEveryMilliseconds( int milliseconds )
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// The accessors keep no handlers, so subscribers never receive image changes.
		/// </summary>
		public event EventHandler<ChangeFileEventArgs> ImageChanged
		{
			add { }
			remove { }
		}

		#endregion
	}
}

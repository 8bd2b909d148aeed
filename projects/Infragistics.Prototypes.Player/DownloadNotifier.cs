/*
 * Tracks bitmaps that load over the web so the player can show loading progress. ImageQueued
 * subscribes to each bitmap's opened and failed events and counts one image per distinct owner.
 * Both events end in ImageDownloadEnded, which drops the pair and lowers the pending count. The
 * two dictionaries mirror each other, owner to latest bitmap and bitmap to owner, so queuing an
 * owner again replaces its bitmap without counting it twice. ImageLoadingStarted fires when
 * queuing starts from zero pending, and AllImagesLoaded fires when pending returns to zero or on
 * Restart.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes.Player
{
	public class DownloadNotifier
	{
		public event EventHandler AllImagesLoaded;
		public event EventHandler ImageLoadingStarted;
		public event EventHandler ImageCountChanged;

		private readonly Dictionary<object, BitmapSource> _queuedOwners;
		private readonly Dictionary<BitmapSource, object> _queuedBitmaps;

		private int _pendingImageCount;
		private int _totalImageCount;

		public DownloadNotifier()
		{
			_queuedOwners = new Dictionary<object, BitmapSource>();
			_queuedBitmaps = new Dictionary<BitmapSource, object>();
		}

		public int TotalImageCount
		{
			get { return _totalImageCount; }
		}

		public int PendingImageCount
		{
			get { return _pendingImageCount; }
		}

		public void Restart()
		{
			_totalImageCount = 0;
			_pendingImageCount = 0;
			_queuedOwners.Clear();
			_queuedBitmaps.Clear();

			if( AllImagesLoaded != null )
			{
				AllImagesLoaded( this, EventArgs.Empty );
			}
		}


		public void ImageQueued( object owner, BitmapImage bitmap )
		{
			bitmap.ImageOpened += BitmapOnImageOpened;
			bitmap.ImageFailed += BitmapOnImageFailed;


			if( _pendingImageCount == 0 && ImageLoadingStarted != null )
			{
				ImageLoadingStarted( this, EventArgs.Empty );
			} 

			if( !_queuedOwners.ContainsKey( owner ) )
			{
				IncreaseImageCount();
			}
			else
			{
				// A re-queued owner forgets its old bitmap, so if that bitmap finishes later the
				// lookup in ImageDownloadEnded fails and no count changes.
				_queuedBitmaps.Remove( _queuedOwners[owner] );
			}

			_queuedBitmaps[ bitmap ] = owner;
			_queuedOwners[ owner ] = bitmap;
		}

		private void IncreaseImageCount()
		{
			_totalImageCount++;
			_pendingImageCount++;
			if( ImageCountChanged != null )
			{
				ImageCountChanged( this, EventArgs.Empty );
			}
		}

		private void DecreaseImageCount()
		{
			_pendingImageCount--;
			if( ImageCountChanged != null )
			{
				ImageCountChanged( this, EventArgs.Empty );
			}

			// The total resets once everything settles, so the next batch counts from zero; for
			// example, 3 of 3 done makes the total 0.
			if( _pendingImageCount == 0 )
			{
				_totalImageCount = 0;
			}
		}

		private void BitmapOnImageFailed( object sender, ExceptionRoutedEventArgs exceptionRoutedEventArgs )
		{
			ImageDownloadEnded( (BitmapImage)sender );
		}

		private void BitmapOnImageOpened( object sender, RoutedEventArgs routedEventArgs )
		{
			ImageDownloadEnded( (BitmapImage)sender );
		}

		private void ImageDownloadEnded( BitmapImage bitmap )
		{
			bitmap.ImageOpened -= BitmapOnImageOpened;
			bitmap.ImageFailed -= BitmapOnImageFailed;

			object owner;
			if(!_queuedBitmaps.TryGetValue( bitmap, out owner ) )
			{
				return;
			}

			_queuedOwners.Remove( owner );
			_queuedBitmaps.Remove( bitmap );

			DecreaseImageCount();

			if( _pendingImageCount == 0 && AllImagesLoaded != null )
			{
				AllImagesLoaded( this, EventArgs.Empty );
			} 
		}
	}
}

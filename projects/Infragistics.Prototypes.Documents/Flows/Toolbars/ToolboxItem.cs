/*
 * Describes entries in the flow toolbox: each ToolboxItem carries a name, a size and a thumbnail
 * loaded on first use, plus Visibility and FilterText properties that notify bindings when
 * filtering changes them. SceneToolboxItem builds its thumbnail from a scene's low-resolution
 * image, and CharacterItem pairs a name with an image location.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Prototypes.Documents.Flows.Controls;

namespace Infragistics.Prototypes.Documents.Flows.Toolbars
{
	public class ToolboxItem: INotifyPropertyChanged
	{
		private readonly Func<ImageSource> _thumbnailLoader;

		private ImageSource _thumbnail;
		private Visibility _visibility;
		private string _filterText;

		public ToolboxItem(string name, Func<ImageSource> thumbnail, int width, int height)
		{
			_thumbnailLoader = thumbnail;
			Name = name;
			Width = width;
			Height = height;
		}

		public virtual ImageSource ImageSource
		{
			get
			{
				// The loader runs on the first read and its result is cached; a null result makes
				// it run again on the next read.
				if (_thumbnail == null)
				{
					_thumbnail = _thumbnailLoader();
				}
				return _thumbnail;
			}
		}

		public string Name { get; private set; }
		public int Width { get; private set; }
		public int TextWidth
		{
			get
			{
				// Six less than the item width: an 80-wide item gives 74.
				return Width - 6; 
			}
		}
		public int Height { get; private set; }

		#region notifications

		private void RaisePropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region for controlling filtering

		public Visibility Visibility
		{
			get { return _visibility; }
			set
			{
				// Assigning the current value again raises no PropertyChanged.
				if (_visibility == value)
					return;
				_visibility = value;
				RaisePropertyChanged("Visibility");
			}
		}
		public string FilterText
		{
			get { return _filterText; }
			set
			{
				if (_filterText == value)
					return;
				_filterText = value;
				RaisePropertyChanged("FilterText");
			}
		}

		#endregion
	}

	public class SceneToolboxItem : ToolboxItem
	{
		public SceneToolboxItem(string name, Scene scene, int width, int height)
			: base(name, () => new BitmapImage(scene.ImageLowRes), width, height)
		{
			Scene = scene;
		}

		public Scene Scene { get; set; }
	}

	public class CharacterItem
	{
		public string Name { get; set; }
		public Uri Image { get; set; }
	}
}

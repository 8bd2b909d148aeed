/*
 * Shows the active project's images as a dialog of five-thumbnail rows and hands the chosen image
 * or images back through a callback. SelectImage or SelectImages stores the callback and the mode,
 * then SelectProjectImages turns project images into ImageInfo entries, sorts them, splits them
 * into rows, binds the rows to ImagesList and opens a child window that hosts this control. When
 * the project has no images, the file browse picker is opened instead. In single mode a click or
 * Enter reports one image and closes the window; in multiple mode clicks toggle entries in
 * _selectedImages and OK reports them all. Unloading resets every field, so the next call rebuilds
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;
using Image = Infragistics.Prototypes.Model.Files.Image;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
	public partial class ImageSelector : UserControl
	{
		/// <summary>
		/// Images per row: used to build rows, to map a flat index to its row (index / RowSize) and
		/// for Up, Down, Home and End navigation.
		/// </summary>
		private const int RowSize = 5;
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ImageSelector));
		private readonly IEnvironmentServices _environmentServices;
		/// <summary>
		/// Its CollectionChanged event keeps OkButton.IsEnabled in step with it; it is also filled
		/// in single mode by SelectImageInList.
		/// </summary>
		private readonly ObservableCollection<ImageInfo> _selectedImages= new ObservableCollection<ImageInfo>();

		/// <summary>
		/// Registered under the name "MultipleSelection" with no metadata, so the default is false.
		/// </summary>
		public static readonly DependencyProperty MultipleProperty = DependencyProperty.Register("MultipleSelection", typeof(bool), typeof(ImageSelector), null);
		private readonly bool _confirmWhenBrowse;
		private ImageFileBrowsePicker _imageBrowsePicker;
		private ExtendedChildWindow _window;
		private Action<ResourceFile> _imageSelectedCallback;
		private Action<List<ResourceFile>> _imagesSelectedCallback;
		private ListBox _listboxSelection;
		/// <summary>
		/// Flat list whose sorted order defines the row layout; it is null until loaded and set
		/// back to null on unload, which is what makes SelectProjectImages load again.
		/// </summary>
		private List<ImageInfo> _projectImages;
		private FrameworkElement _displayingOnTooltipHost;
		private DispatcherTimer _timer;
		/// <summary>
		/// Set when the vertical scroll bar moves, so the next MouseEnter, raised as content
		/// scrolls under a still pointer, is ignored once.
		/// </summary>
		private bool _disableMouseEnter;
		private ImageInfo _selectedImage;
		/// <summary>
		/// Row that holds _selectedImage; RowLoaded uses it to apply the selection when that row's
		/// container is created later.
		/// </summary>
		private ImageRow _selectedRow;

		public ImageSelector(IEnvironmentServices environmentServices, bool confirmWhenBrowse = true)
		{
			InitializeComponent();
			_environmentServices = environmentServices;

			ImagesList.Loaded += ImagesListLoaded;
			Unloaded += ImageSelectorUnloaded;
			DataContext = this;
			_confirmWhenBrowse = confirmWhenBrowse;
			// The collection is still empty here, so OK starts disabled; SelectedImagesChanged
			// keeps it updated afterwards.
			OkButton.IsEnabled = _selectedImages.Count > 1;
			_selectedImages.CollectionChanged += SelectedImagesChanged;
		}

		public bool MultipleSelection
		{
			get { return (bool)GetValue(MultipleProperty); }
			set { SetValue(MultipleProperty, value); }
		}

		public void SelectImage(Action<ResourceFile> imageSelectedCallback, string imageSelectedRelativePath = null)
		{
			_imageSelectedCallback = imageSelectedCallback;
			MultipleSelection = false;

			SelectProjectImages(new List<string> { imageSelectedRelativePath });
		}

		public void SelectImages(Action<List<ResourceFile>> imagesSelectedCallback, List<string> imagesSelectedRelativePath = null)
		{
			_imagesSelectedCallback = imagesSelectedCallback;
			MultipleSelection = true;

			SelectProjectImages(imagesSelectedRelativePath);
		}

		private void SelectedImagesChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			OkButton.IsEnabled = MultipleSelection && _selectedImages.Count > 0;
		}

		/// <summary>
		/// With no project images it browses instead, and returns without a dialog when
		/// _confirmWhenBrowse is set or nothing was loaded. Images are loaded only when
		/// _projectImages is null; sorting, binding and showing the dialog then follow.
		/// </summary>
		private void SelectProjectImages(List<string> imageSelectedRelativePath)
		{
			_imageBrowsePicker = new ImageFileBrowsePicker(_environmentServices.EventAggregator);
			var projectImages = _environmentServices.ImageServices.GetProjectImages( _environmentServices.ActiveProject );
			if (projectImages == null || !projectImages.Any())
			{
				BrowseForImage();

				if (_confirmWhenBrowse || _projectImages == null)
				{
					return;
				}
			}
			else if (_projectImages == null)
			{
				LoadProjectImages(imageSelectedRelativePath, projectImages);
			}

			LoadSortedImages();
			ShowDialog();
		}

		/// <summary>
		/// Images with no file on disk are skipped, and an exception for one image is logged and
		/// skipped so the rest still load. Preselection compares file names only, ignoring folders.
		/// </summary>
		private void LoadProjectImages(List<string> selectedImagesRelativePath, IEnumerable<Image> projectImages)
		{
			_projectImages = new List<ImageInfo>();

			foreach (var projectImage in projectImages)
			{
				try
				{
					var path = GetImagePath(projectImage);
					if (!string.IsNullOrEmpty(path))
					{
						var image = new ImageInfo
						{
							Name = projectImage.Name,
							ImagePath = path,
							LastModified = System.IO.File.GetLastWriteTime(path)
						};
						_projectImages.Add(image);

						// check if there's an image currently attached
						if (selectedImagesRelativePath != null && selectedImagesRelativePath.Any(imagePath => Path.GetFileName(projectImage.Content.Source) == Path.GetFileName(imagePath)))
						{
							// Before rows are bound ItemsSource is null, so this only records the
							// image in _selectedImage and _selectedImages; UpdateSelection applies
							// it after binding.
							SelectImageInList(image);
						}
					}
				}
				catch (Exception e)
				{
					_Log.Warn(e, "Failed to load project image: {0}", projectImage.Name);
				}
			}
		}

		private void SortOptionsSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			LoadSortedImages();
		}

		private void LoadSortedImages()
		{
			// Sorting replaces _projectImages with a new list, so flat indexes change; the rows
			// are rebuilt and the selection is applied again by reference.
			if (_projectImages != null && _projectImages.Any())
			{
				// load images according to sorting order
				_projectImages = SortOptions.SelectedItem == SortByRecently
					                ? _projectImages.OrderByDescending(im => im.LastModified.Ticks).ToList()
					                : _projectImages.OrderBy(im => im.Name).ToList();
				// For example 12 images give index rows [0..4], [5..9] and [10, 11].
				IEnumerable<int[]> rowIndexes = GenerateRowIndexes(_projectImages);
				List<ImageRow> rows = rowIndexes.Select(rowIndex => GetImageRow(rowIndex, _projectImages)).ToList();
				ImagesList.ItemsSource = rows;
				UpdateSelection();
			}
		}

		private void UpdateSelection()
		{
			if (MultipleSelection)
			{
				foreach (var selectedImage in _selectedImages)
				{
					SelectImageInList(selectedImage);
				}
			}
			else
			{
				// With nothing chosen in single mode the first image is selected, so the arrow
				// keys have a starting index.
				if (_selectedImage == null)
				{
					// select first one

					SelectImageIndex(0);
					return;
				}

				SelectImageInList(_selectedImage);
			}
		}

		/// <summary>
		/// In single mode _selectedImages still grows, but OK stays disabled because
		/// SelectedImagesChanged requires MultipleSelection.
		/// </summary>
		private void SelectImageInList(ImageInfo image)
		{
			_selectedImage = image;
			if (!_selectedImages.Contains(image))
			{
				_selectedImages.Add(image);
			}

			var index = _projectImages.IndexOf(image);
			// For example index 7 with five per row gives row 1.
			var imageRowIndex = index / RowSize;

			// select row
			if (ImagesList.ItemsSource == null)
			{
				return;
			}

			var rows = (List<ImageRow>)ImagesList.ItemsSource;
			_selectedRow = rows[imageRowIndex];

			ImagesList.ScrollIntoView(_selectedRow);
			// ContainerFromIndex gives null when that row has no generated container yet;
			// RowLoaded then applies the selection through _selectedRow.
			var listBoxItem = ImagesList.ItemContainerGenerator.ContainerFromIndex(imageRowIndex) as ListBoxItem;
			if (listBoxItem != null)
			{
				// select appropriate item in row
				var imagesContainer = listBoxItem.FindVisualChildByType<ListBox>();

				if (imagesContainer != null)
				{
					if (MultipleSelection)
					{
						imagesContainer.SelectedItems.Add(_selectedImage);
					}
					else
					{
						imagesContainer.SelectedItem = _selectedImage;
					}
				}
			}
		}

		private void SelectImageIndex(int imageIndex)
		{
			var image = _projectImages[imageIndex];
			SelectImageInList(image);
		}

		/// <summary>
		/// Produces Count / RowSize + 1 rows; when Count is an exact multiple of five the last row
		/// gets zero indexes, e.g. 10 images give three rows and the third has min(10, 15) - 10 = 0
		/// entries.
		/// </summary>
		private static IEnumerable<int[]> GenerateRowIndexes(List<ImageInfo> images)
		{
			var rows = images.Count / RowSize + 1;
			var rowsList = new int[rows][];
			for (int i = 0; i < rows; i++)
			{
				var j = 0;
				// Entries in row i, e.g. 12 images and i = 2: min(12, 15) - 10 = 2.
				var total = Math.Min(images.Count, (i + 1) * RowSize) - i * RowSize;
				rowsList[i] = new int[total];
				for (; j < total; j++)
				{
					rowsList[i][j] = i * RowSize + j;
				}
			}
			return rowsList;
		}

		private static ImageRow GetImageRow(int[] row, List<ImageInfo> images)
		{
			var imageRow = new ImageInfo[row.Count()];
			for (int j = 0; j < row.Count(); j++)
			{
				var image = images[row[j]];
				imageRow[j] = image;
			}

			return new ImageRow
			{
				Images = imageRow
			};
		}

		/// <summary>
		/// Prefers the project copy, falls back to OriginalPath, and returns null when neither file
		/// exists so the caller skips the image.
		/// </summary>
		private static string GetImagePath(Image image)
		{
			// try project image
			if (System.IO.File.Exists(image.FullName))
			{
				return image.FullName;
			}

			// try original path or filename
			if (System.IO.File.Exists(image.OriginalPath))
			{
				return image.OriginalPath;
			}
			return null;
		}

		/// <summary>
		/// Navigation works on the flat sorted index, so Left and Right cross row ends, while Up
		/// and Down move by RowSize only when the target exists. Home and End jump to the start or
		/// end of the current row, with End clamped: 12 images at index 11 give min(11, 14) = 11.
		/// </summary>
		private void ImageSelectorKeyDown(object sender, KeyEventArgs e)
		{
			var index = _projectImages.IndexOf(_selectedImage);

			switch (e.Key)
			{
				case Key.Escape:
					if (_window != null)
					{
						_window.Close();
					}
					break;
				case Key.Enter:
					// Enter uses the row list box that last raised a selection change in single
					// mode and does nothing if it has no selected item.
					if (_listboxSelection != null)
					{
						var val = _listboxSelection.SelectedItem as ImageInfo;
						if (val == null)
						{
							 break;
						}
						SelectImageAndClose(val);
					}
					break;
				case Key.Left:
					if (index > 0)
					{
						SelectImageIndex(index - 1);
					}
					break;
				case Key.Right:
					if (index < _projectImages.Count - 1)
					{
						SelectImageIndex(index + 1);
					}
					break;
				case Key.Up:
					if (index > RowSize - 1)
					{
						SelectImageIndex(index - RowSize);
					}
					break;
				case Key.Down:
					if (index < (_projectImages.Count - RowSize))
					{
						SelectImageIndex(index + RowSize);
					}
					break;
				case Key.Home:
					// select first row image with the same index
					SelectImageIndex(((index / RowSize) * RowSize));
					break;
				case Key.End:
					// select last row image with the same index
					SelectImageIndex(Math.Min(_projectImages.Count - 1, ((index / RowSize) * RowSize + RowSize - 1)));
					break;
				case Key.Tab:
					// Marking Tab handled stops it from being processed further.
					e.Handled = true;
					break;
			}
		}

		private void ShowDialog()
		{
			// A control can have only one parent, so the old window releases this control and its
			// key handler before a new window takes it.
			if (_window != null)
			{
				_window.Content = null;
				_window.KeyDown -= ImageSelectorKeyDown;
			}

			_window = new ExtendedChildWindow
			{
				Content = this,
				Height = Height + 40,
				Width = Width + 40,
				Style = (Style)this.Resources["ChildWindowStyle"],
				Title = MultipleSelection ? SR.PickImages : SR.PickAnImage,
				HasCloseButton = true,
				DismissOnClick = true
			};

			_window.KeyDown += ImageSelectorKeyDown;
			_window.Show();
		}

		/// <summary>
		/// In single mode each row is its own ListBox, so clearing the previous row keeps one image
		/// selected across all rows; the row is remembered for Enter.
		/// </summary>
		private void ListBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (MultipleSelection)
			{
				return;
			}

			if ( _listboxSelection != null && _listboxSelection != sender)
			{
				_listboxSelection.SelectedItem = null;
			}

			_listboxSelection = (ListBox)sender;
		}

		private void SelectImageAndClose(ImageInfo image)
		{
			// Only the name is reported; single-mode callback.
			_imageSelectedCallback(new ResourceFile { Name = image.Name });

			_window.Close();
		}

		private void BrowseButtonClick(object sender, RoutedEventArgs e)
		{
			BrowseForImage();
		}

		private void BrowseForImage()
		{
			// resources is set only inside the picker callbacks. With _confirmWhenBrowse set, the
			// callback reports the result and closes the window. Otherwise the code below reloads
			// images and preselects the browsed files once resources has been set.
			List<ResourceFile> resources = null;

			if (MultipleSelection)
			{
				_imageBrowsePicker.PickImages( null, files =>
				{
					 resources = files.Select(file => _environmentServices.ImageServices.ProcessNewImageFile(file, _environmentServices.ActiveProject)).ToList();

					 if (_confirmWhenBrowse)
					 {
						// we're done
						_imagesSelectedCallback(resources);
						 if ( _window != null )
						 {
							 _window.Close();
						 }
					 }
				} );
			}
			else
			{
				_imageBrowsePicker.PickImage( null, file =>
				{
					var resource = _environmentServices.ImageServices.ProcessNewImageFile(file, _environmentServices.ActiveProject);
					resources = new List<ResourceFile> { resource };

					if (_confirmWhenBrowse)
					{
						// we're done
						_imageSelectedCallback(resource);
						if ( _window != null )
						{
							_window.Close();
						}
					}
				});
			}

			if (_confirmWhenBrowse || resources == null)
			{
				return;
			}

			// LoadProjectImages builds new ImageInfo objects, so browsed files are matched by Name
			// rather than reference.
			LoadProjectImages(null, _environmentServices.ImageServices.GetProjectImages( _environmentServices.ActiveProject ));
			foreach (var resourceFile in _projectImages)
			{
				if (resources.Any(image => image.Name == resourceFile.Name))
				{
					_selectedImages.Add(resourceFile);
				}
			}
			LoadSortedImages();
		}

		private void ImageClick(object sender, RoutedEventArgs e)
		{
			// Multiple mode toggles the clicked image; removal from _selectedImages goes by name
			// because entries may be different instances after a reload, and the row's
			// SelectedItems is kept in step.
			if (MultipleSelection)
			{
				var image = (Button)sender;
				var imagesContainer = image.FindVisualAncestorByType<ListBox>();

				// Check image selection state.
				if ( imagesContainer.SelectedItems.Contains(image.DataContext))
				{
					_selectedImages.Remove( _selectedImages.FirstOrDefault(si => si.Name == ((ImageInfo)image.DataContext).Name));

					imagesContainer.SelectedItems.Remove(image.DataContext);
				}
				else
				{
					_selectedImages.Add(image.DataContext as ImageInfo);
					imagesContainer.SelectedItems.Add(image.DataContext);
				}

			}
			else
			{
				var imageButton = (FrameworkElement) sender;
				SelectImageAndClose( (ImageInfo)imageButton.DataContext );
			}
		}

		/// <summary>
		/// Rows load as their containers are created. The selection is restored from
		/// _selectedImages by name or from _selectedRow, and each image's Source bitmap is filled
		/// only at this point.
		/// </summary>
		private void RowLoaded(object sender, RoutedEventArgs e)
		{
            var row = (ListBox)sender;
            var imageRow = (ImageRow)row.DataContext;
			if (imageRow == null)
			{
				return;
			}

			// load row images
			if (MultipleSelection)
			{
                row.SelectionMode = SelectionMode.Multiple;
                foreach (var image in imageRow.Images.Where(image => _selectedImages.Any(im => im.Name.Equals(image.Name))))
				{
					row.SelectedItems.Add(image);
				}

			}
            else if(row.DataContext == _selectedRow) 
            {
                // only one should be selected
                row.SelectedItem = _selectedImage;
            }

			foreach (var imageInfo in imageRow.Images)
			{
				var cachedImageFile = Project.GetImageDocRef(Path.GetFileName(imageInfo.ImagePath));
				imageInfo.Source = _environmentServices.ImageServices.GetBitmapImage(cachedImageFile, _environmentServices.ActiveDocument.Content, _environmentServices.ActiveProject);
			}
		}

		private void ImagesListLoaded(object sender, RoutedEventArgs e)
		{
			// The scroll bar exists only after the template is applied, hence the lookup on
			// Loaded.
			var scrollBar = ImagesList.FindVisualChildByType<ScrollBar>(sb => sb.Orientation == Orientation.Vertical);
			if (scrollBar != null)
			{
				scrollBar.ValueChanged += VerticalScrollBarValueChanged;
			}
		}

		private void VerticalScrollBarValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Deferred through the dispatcher; it closes the tooltip, cancels a pending one and
			// suppresses the next MouseEnter.
			Deployment.Current.Dispatcher.BeginInvoke(() =>
																  {
																	  ImagesTooltip.IsOpen = false;
																	  _disableMouseEnter = true;
																	  StopTooltipTimer();
																  });
		}

		private void TooltipHostMouseEnter(object sender, MouseEventArgs e)
		{
			if (_disableMouseEnter)
			{
				_disableMouseEnter = false;
				return;
			}
			_displayingOnTooltipHost = (FrameworkElement) sender;
			ImagesTooltip.DataContext = _displayingOnTooltipHost.DataContext;
			// The tooltip opens only after the pointer stays 300 ms on a thumbnail.
			_timer = new DispatcherTimer {Interval = new TimeSpan(0, 0, 0, 0, 300)};
			_timer.Tick += TooltipTimerTick;
			_timer.Start();
		}

		private void TooltipTimerTick(object sender, EventArgs e)
		{
			// Stopping first makes the timer fire only once.
			StopTooltipTimer();
			if (_displayingOnTooltipHost != null)
			{
				PositionTooltip();
				ImagesTooltip.IsOpen = true;
			}
		}

		private void TooltipHostMouseLeave(object sender, MouseEventArgs e)
		{
			StopTooltipTimer();
			ImagesTooltip.IsOpen = false;
			_displayingOnTooltipHost = null;
		}

		private void StopTooltipTimer()
		{
			if (_timer != null)
			{
				_timer.Stop();
				_timer = null;
			}
		}

		private void PositionTooltip()
		{
			try
			{
				// Offsets are the gap between host and tooltip origins in root coordinates, plus
				// the host width so the tooltip sits right of the hovered image.
				var point = _displayingOnTooltipHost.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
				var tooltipPoint = ImagesTooltip.TransformToVisual(Application.Current.RootVisual).Transform(new Point(0, 0));
				var horozintalOffset = point.X - tooltipPoint.X;
				var verticalOffset = point.Y - tooltipPoint.Y;

				ImagesTooltip.HorizontalOffset = horozintalOffset + _displayingOnTooltipHost.ActualWidth;
				ImagesTooltip.VerticalOffset = verticalOffset;
			}
			catch (ArgumentException) // tooltip is not found in the visual tree
			{
				ImagesTooltip.IsOpen = false;
				_displayingOnTooltipHost = null;
			}
		}

		private void OkButtonClick(object sender, RoutedEventArgs e)
		{
			// Multiple-mode confirm reports the names of all selected images.
			var resources = _selectedImages.Select(si => new ResourceFile { Name = si.Name });
			_imagesSelectedCallback(resources.ToList());
			_window.Close();
		}

		private void ImageSelectorUnloaded(object sender, RoutedEventArgs e)
		{
			// Everything is reset so the next SelectImage or SelectImages loads the images and
			// builds the rows again.
			_selectedRow = null;
			_selectedImage = null;
			_selectedImages.Clear();

			ImagesTooltip.IsOpen = false;
			_displayingOnTooltipHost = null;
			StopTooltipTimer();

			_projectImages.Clear();
			_projectImages = null;
			ImagesList.ItemsSource = null;

			if (_window!=null)
			{
				_window.Content = null;
				_window = null;
			}
			_imageBrowsePicker = null;
			_imageSelectedCallback = null;
			_listboxSelection = null;
			_displayingOnTooltipHost = null;
			_timer = null;

			// Forces a garbage collection once the dialog's references are released.
			GC.Collect();
		}
	}
}

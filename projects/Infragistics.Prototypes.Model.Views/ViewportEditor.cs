/*
 * Edits the scene view's device, orientation, canvas size, viewbox size and viewbox offset. Each
 * public change goes through the SceneEditor, either UpdateViewObject or
 * SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe, with a lambda that runs a private Do method
 * on the object handed to it. The Do methods set sizes first, then fit or grow the canvas to the
 * viewport, then clamp the viewbox offset inside the canvas, in that order. Device information is
 * read from the View, while edits target the SceneView. Property-change subscriptions on the scene
 * view, its content, viewbox and device raise ViewportChanged.
 */
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Platforms;
using System;
using System.Linq;

namespace Infragistics.Prototypes.Model.Views
{
	public class ViewportEditor
	{
		/// <summary>
		/// Supplies both the View, read for device state, and the SceneView, which all edits
		/// target.
		/// </summary>
		private readonly ViewEditor _viewEditor;
		/// <summary>
		/// Every public change is routed through this editor rather than written directly.
		/// </summary>
		private readonly SceneEditor _sceneEditor;
		/// <summary>
		/// Provides the viewport sizes offered for a device and orientation.
		/// </summary>
		private readonly PlatformInfo _platformInfo;
		public ViewportEditor(ViewEditor viewEditor, SceneEditor sceneEditor, PlatformInfo platformInfo)
		{
			_viewEditor = viewEditor;
			_sceneEditor = sceneEditor;
			_platformInfo = platformInfo;

			// The view and content handlers also move the device and viewbox subscriptions when
			// those objects are replaced, so changes on a replacement still raise ViewportChanged.
			this.SceneView.PropertyChanged += OnViewPropertyChanged;
			this.SceneView.Content.PropertyChanged += OnContentPropertyChanged;
			this.SceneView.Content.Viewbox.PropertyChanged += OnViewboxPropertyChanged;
			this.SceneView.Device.PropertyChanged += OnDevicePropertyChanged;
		}

		public Dimensions VisualCanvasSize
		{
			get
			{
				return this.SceneView.Content.VisualCanvasSize;
			}
		}

		public Dimensions ViewPortSize
		{
			get
			{
				return this.SceneView.Content.ViewportSize;
			}
		}

		/// <summary>
		/// Falls back to portrait when the view has no device info.
		/// </summary>
		public DeviceOrientation CurrentOrientation
		{
			get
			{
				return this.View.Device == null ? DeviceOrientation.Portrait : this.View.Device.Orientation;
			}
		}

		public Device CurrentDevice
		{
			get
			{
				return this.View.CurrentDevice;
			}
		}

		public DeviceInfo CurrentDeviceInfo
		{
			get
			{
				return this.View.Device;
			}
		}

		public bool AutoHeightCanvas
		{
			get
			{
				return this.SceneView.Content.AutoHeight;
			}
		}

		public bool AutoWidthCanvas
		{
			get
			{
				return this.SceneView.Content.AutoWidth;
			}
		}

		/// <summary>
		/// False when no device is selected; otherwise the device's own setting.
		/// </summary>
		public bool FitCanvasToViewportWidth
		{
			get
			{
				Device device = this.CurrentDevice;
				return device != null && device.FitCanvasToViewportWidth;
			}
		}

		public bool FitCanvasToViewportHeight
		{
			get
			{
				Device device = this.CurrentDevice;
				return device != null && device.FitCanvasToViewportHeight;
			}
		}

		private Content SceneContent
		{
			get
			{
				return this.SceneView.Content;
			}
		}

		private View SceneView
		{
			get
			{
				return _viewEditor.SceneView;
			}
		}
		private View View
		{
			get { return _viewEditor.View; }
		}

		/// <summary>
		/// Returns false, changing nothing, when the device equals CurrentDevice; otherwise the
		/// whole scene view is updated and true is returned.
		/// </summary>
		public bool ChangeDevice(Device device, Dimensions viewportSize = default(Dimensions), DeviceOrientation orientation = DeviceOrientation.Portrait)
		{
			if (device == this.CurrentDevice)
				return false;

			_sceneEditor.UpdateViewObject(this.SceneView, page => DoChangeDevice(page, device, viewportSize, orientation));
			return true;
		}

		/// <summary>
		/// The passed currentDevice only supplies the status bar height in DoChangeOrientation;
		/// available viewports come from CurrentDevice.
		/// </summary>
		public bool ChangeOrientation(DeviceOrientation orientation, Device currentDevice, Dimensions viewportSize = default(Dimensions))
		{
			if (orientation == this.CurrentOrientation)
				return false;

			_sceneEditor.UpdateViewObject(this.SceneView, page => DoChangeOrientation(page, orientation, currentDevice, viewportSize));
			return true;
		}

		/// <summary>
		/// With everywhere set, UpdateViewObject is used; otherwise the scene editor's
		/// set-value-or-update path decides how the change is stored.
		/// </summary>
		public void ChangeCanvasSize(int width, int height, bool everywhere = false)
		{
			if (everywhere)
				_sceneEditor.UpdateViewObject(this.SceneContent, content => DoChangeCanvasSize(content, width, height));
			else
			{
				_sceneEditor.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(this.SceneContent, content => DoChangeCanvasSize(content, width, height));
			}
		}

		/// <summary>
		/// The suppress flags keep the canvas from being fitted to the viewport on that axis even when
		/// the viewbox fits it (or a force flag asks for it); the canvas then only grows to cover the
		/// viewport.
		/// </summary>
		public void ChangeViewportSize(bool empty, int width, int height, bool forceFitWidth = false, bool forceFitHeight = false, bool everywhere = false,
		                               bool suppressVerticalFitting = false, bool suppressHorizontalFitting = false)
		{
			if (everywhere)
				_sceneEditor.UpdateViewObject(this.SceneContent, content => DoChangeViewportSize(content, empty, width, height, forceFitWidth, forceFitHeight, suppressVerticalFitting, suppressHorizontalFitting));
			else
			{
				_sceneEditor.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(this.SceneContent, content => DoChangeViewportSize(content, empty, width, height, forceFitWidth, forceFitHeight, suppressVerticalFitting, suppressHorizontalFitting));
			}
		}

		/// <summary>
		/// Does nothing without a viewbox; this offset is not clamped to the canvas, unlike the
		/// offset set by the Do methods.
		/// </summary>
		public void ChangeOffset(Position newOffset)
		{
			if (this.SceneContent.Viewbox != null)
				_sceneEditor.SetValueOrUpdateViewObjectIfFirstSceneAndKeyframe(this.SceneContent.Viewbox, viewbox => viewbox.Offset = newOffset);
		}

		// separate methods for updating Viewbox and Device to ensure there is no recursion
		private void DoChangeViewportSize(Content content, bool empty, int width, int height, bool forceFitWidth, bool forceFitHeight,
		                                  bool suppressVerticalFitting, bool suppressHorizontalFitting)
		{
			var _ = content.Viewbox.ActualSize;
			// The fit flags are captured before Size is replaced, so fitting uses the values in
			// effect before this change.
			var fitWidth = content.Viewbox.FitWidth;
			var fitHeight = content.Viewbox.FitHeight;

			// An empty request clears the viewbox size, and the chrome minimums are not applied.
			if (empty)
			{
				content.Viewbox.Size = OptionalDimensions.Empty;
			}
			else
			{
				var device = CurrentDevice;

				//HACK: match the minimums of the chrome area where required
				if (device != null && device.MinChromeWidth > width)
				{
					width = device.MinChromeWidth;
				}
				if (device != null && device.MinChromeHeight > height)
				{
					height = device.MinChromeHeight;
				}
				

				content.Viewbox.Size = new Dimensions(width, height);
			}
			// Suppression overrides both the viewbox fit flag and the force flag. For example,
			// fitHeight true with suppressVerticalFitting true gives false, so the canvas height
			// only grows to cover the viewport.
			AdjustCanvasToViewport(content, (fitWidth || forceFitWidth) && !suppressHorizontalFitting, (fitHeight || forceFitHeight) && !suppressVerticalFitting);

			// Clamping runs after canvas sizing so it sees the final canvas size.
			AdjustViewboxOffsetToContent(content);
		}

		/// <summary>
		/// Sets the canvas size as given, with no fitting to the viewport, and only re-clamps the
		/// viewbox offset.
		/// </summary>
		private void DoChangeCanvasSize(Content content, int width, int height)
		{
			content.Width = width;
			content.Height = height;

			AdjustViewboxOffsetToContent(content);
		}

		// separate methods for updating Viewbox and Device to ensure there is no recursion
		private void DoChangeDevice(View page, Device device, Dimensions viewportSize = default(Dimensions), DeviceOrientation orientation = DeviceOrientation.Portrait)
		{
			page.Device.Id = device.Id;
			// Portrait when the device doesn't support orientation; otherwise the request, unless
			// it is Portrait, which yields the device default. For example, requesting Portrait on
			// a device defaulting to Landscape gives Landscape.
			page.Device.Orientation = device.SupportsOrientation ? (orientation != DeviceOrientation.Portrait ? orientation : device.DefaultOrientation) : DeviceOrientation.Portrait;
			// Grid and auto-size settings are reset from the device defaults on every device
			// change.
			page.Content.LayoutGrid.ShowGrid = device.ShowGridLayoutByDefault;
			page.Content.LayoutGrid.Columns = device.DefaultGridLayoutColumns;
			page.Content.AutoHeight = device.CanvasAutoHeight;
			page.Content.AutoWidth = device.CanvasAutoWidth;

			// For a default device, the viewbox size is emptied, the offset is reset and no canvas
			// fitting happens.
			if (page.Device.IsDefault)
			{
				page.Content.Viewbox.Size = OptionalDimensions.Empty;
				page.Content.Viewbox.Offset = default(Position);
			}
			else
			{
				// Starts from the device's default viewport; an explicitly passed size replaces
				// it.
				Dimensions viewport = device.DefaultViewport;
				var availableViewports = _platformInfo.GetAvailableViewports(device, page.Device.Orientation);

				if(viewportSize == Dimensions.Zero)
				{
					foreach (var item in availableViewports)
					{
						if(item.Width == viewportSize.Height + device.StatusBarHeight && item.Height + device.StatusBarHeight == viewportSize.Width)
						{
							viewport = item;
							break;
						}
					}
				}
				else
				{
					viewport = viewportSize;
				}			

				// An axis is fitted when either the current viewbox or the new device asks for it;
				// both flags are read before Size changes.
				var fitWidth = page.Content.Viewbox.FitWidth || device.FitCanvasToViewportWidth;
				var fitHeight = page.Content.Viewbox.FitHeight || device.FitCanvasToViewportHeight;
				
				page.Content.Viewbox.Size = viewport;
				AdjustCanvasToViewport(page.Content, fitWidth, fitHeight);
			}
			// Runs on both branches; with an emptied viewbox size it changes nothing.
			AdjustViewboxOffsetToContent(page.Content);
		}

		private void DoChangeOrientation(View page, DeviceOrientation selected, Device currentDevice, Dimensions viewportSize = default(Dimensions))
		{
			// The old actual size and fit flags are captured before the orientation changes, so
			// matching below compares against the pre-rotation viewport.
			var viewport = page.Content.Viewbox.ActualSize;
			var fitWidth = page.Content.Viewbox.FitWidth;
			var fitHeight = page.Content.Viewbox.FitHeight;
			page.Device.Orientation = selected;

			// An exact rotated match, accounting for status bar height, ends the search: old
			// 375x812 with a status bar of 20 matches an entry of 832x355. A looser match on
			// either swapped dimension is kept but the loop continues, so the last loose match
			// wins unless an exact one follows.
			if(viewportSize == Dimensions.Zero)
			{
				var availableViewports = _platformInfo.GetAvailableViewports(this.CurrentDevice, page.Device.Orientation);
				bool found = false;
				foreach (var item in availableViewports)
				{
					if(item.Width == viewport.Height + currentDevice.StatusBarHeight && item.Height + currentDevice.StatusBarHeight == viewport.Width)
					{
						found = true;
						page.Content.Viewbox.Size = item;
						break;
					}
					else if (item.Width == viewport.Height || item.Height == viewport.Width)
					{
						found = true;
						page.Content.Viewbox.Size = item;
					}
				}

				// Falls back to the first available viewport; First throws if the list is empty.
				if (!found)
				{
					page.Content.Viewbox.Size = availableViewports.First();
				}
			}
			else
			{
				page.Content.Viewbox.Size = viewportSize;
			}
			// Uses the fit flags captured before the change.
			AdjustCanvasToViewport(page.Content, fitWidth, fitHeight);
			AdjustViewboxOffsetToContent(page.Content);
		}

		/// <summary>
		/// Every property change on the view raises ViewportChanged; a Device replacement also
		/// moves the handler to the new DeviceInfo.
		/// </summary>
		private void OnViewPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
		{
			if (e.Property == View.DeviceProperty)
			{
				var oldDevice = e.OldValue as DeviceInfo;
				if (oldDevice != null)
				{
					oldDevice.PropertyChanged -= OnDevicePropertyChanged;
				}
				var newDevice = e.NewValue as DeviceInfo;
				if (newDevice != null)
				{
					newDevice.PropertyChanged += OnDevicePropertyChanged;
				}
			}
			OnViewportChanged();
		}

		/// <summary>
		/// Every content change raises ViewportChanged; a Viewbox replacement also moves the
		/// handler to the new viewbox.
		/// </summary>
		private void OnContentPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
		{
			if (e.Property == Content.ViewboxProperty)
			{
				var oldViewbox = e.OldValue as Viewbox;
				if (oldViewbox != null)
				{
					oldViewbox.PropertyChanged -= OnViewboxPropertyChanged;
				}
				var newViewbox = e.NewValue as Viewbox;
				if (newViewbox != null)
				{
					newViewbox.PropertyChanged += OnViewboxPropertyChanged;
				}
			}
			OnViewportChanged();
		}

		private void OnDevicePropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
		{
			OnViewportChanged();
		}

		private void OnViewboxPropertyChanged(object sender, Models.Data.DataPropertyChangedEventArgs e)
		{
			OnViewportChanged();
		}

		private void OnViewportChanged()
		{
			this.NotifyViewportChanged();
		}

		/// <summary>
		/// A fitted axis takes the viewport's actual size exactly, shrinking or growing the canvas;
		/// an unfitted axis only grows. For a viewport width of 800, a canvas of 1200 becomes 800
		/// if fitted and stays 1200 if not, while 600 becomes 800 either way. Does nothing without
		/// a viewbox.
		/// </summary>
		private void AdjustCanvasToViewport(Content content, bool fitWidth, bool fitHeight)
		{
			var viewbox = content.Viewbox;
			if (viewbox != null)
			{
				var viewportWidth = viewbox.ActualSize.Width;
				var viewportHeight = viewbox.ActualSize.Height;

				if (fitWidth)
				{
					content.Width = viewportWidth;
				}
				else if (content.Width < viewportWidth)
				{
					content.Width = viewportWidth;
				}

				if (fitHeight)
				{
					content.Height = viewportHeight;
				}
				else if (content.Height < viewportHeight)
				{
					content.Height = viewportHeight;
				}
			}
		}

		/// <summary>
		/// Pulls the offset back so the viewbox stays within the canvas, never below zero. For
		/// example, canvas width 1000, viewbox width 400 and X 700 give X 600, and a canvas
		/// narrower than the viewbox gives X 0. Skipped when the viewbox size is unset; the offset
		/// is written back even when unchanged.
		/// </summary>
		private void AdjustViewboxOffsetToContent(Content content)
		{
			if (content.Viewbox.Size.HasValue)
			{
				var w = content.Viewbox.Size.Value.Width;
				var h = content.Viewbox.Size.Value.Height;

				var x = content.Viewbox.Offset.X;
				var y = content.Viewbox.Offset.Y;

				if (w + content.Viewbox.Offset.X > content.Width)
					x = Math.Max(0, content.Width - w);

				if (h + content.Viewbox.Offset.Y > content.Height)
					y = Math.Max(0, content.Height - h);

				content.Viewbox.Offset = new Position(x, y);
			}
		}

		/// <summary>
		/// Carries no detail of what changed; any observed property change on the scene view,
		/// content, viewbox or device raises it.
		/// </summary>
		public event EventHandler<EventArgs> ViewportChanged;

		private void NotifyViewportChanged()
		{
			if (this.ViewportChanged != null)
				this.ViewportChanged(this, EventArgs.Empty);
		}
	}
}

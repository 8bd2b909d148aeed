/*
 * Draws a device chrome, or a plain border when there is none, around the root of the edited view,
 * and lets the user drag the view's viewbox within the visual canvas. Events from the viewport,
 * template editing and the root container flow into UpdateVisual and UpdatePositionAndSize. These
 * read the root's model bounds, resize the template parts, set the zoom scale and place the
 * adorner with Canvas.Left/Top. _lastRootBounds and _templateOffset carry state between the start
 * and end of a template edit. The nested Task drives a move operation whose ChromeElement clamps
 * each new position and writes it back as the viewbox offset.
 */
namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using Infragistics.Designers;
	using Infragistics.Designers.Input;
	using Infragistics.Designers.Tools;
	using Infragistics.Models.Data;
	using Infragistics.Prototypes.Documents.Views.Chromes;
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model.Primitives;
	using Infragistics.Prototypes.Model.Views;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;
	using System.Windows.Shapes;
	using Infragistics.Prototypes.Documents.Adorners;
	using Infragistics.Prototypes.Documents.Tasks;
	using Infragistics.Prototypes.Controls.Design;
	using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;


	/// <summary>
	/// Represents an adorner that is to be shown on a <see cref="Scene"/>.
	/// </summary>
	public class ChromeAdorner : BaseControlAdorner
	{
		#region Task
		/// <summary>
		/// Represents a <see cref="Task"/> for editing the background and offset of the view.
		/// </summary>
		public class Task : BaseTask
		{
			private readonly ViewDesignerServices _services;
			private readonly InteractiveOperationHelper _helper;
			/// <summary>
			/// True only between an accepted press and its release, so hold-move and release
			/// gestures that this task did not start are ignored.
			/// </summary>
			private bool _moving;
			/// <summary>
			/// Initializes a new instance of the <see cref="Task"/> class.
			/// </summary>
			/// <param name="services">The designer services instance.</param>
			public Task(ViewDesignerServices services)
			{
				_services = services;
				// All three handlers are registered here, so the press, move and release phases of
				// one gesture arrive at the same instance.
				SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove);
				SubscribeAndActivate(HoldMoveInput, OnHoldMove);
				SubscribeAndActivate(ReleaseInput, OnRelease);
				_helper = new Helper(services);
			}


			/// <summary>
			/// Called when a press hold and move operation begins.
			/// </summary>
			/// <param name="sender">The event sender.</param>
			/// <param name="e">The event arguments.</param>
			protected virtual void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
			{
				// When the viewbox fits its content and responsive mode is off, the gesture is
				// left unhandled for other tasks.
				if (_services.SceneEditorServices.CurrentView.Content.Viewbox.FitsToContent && !_services.ResponsiveServices.IsResponsiveEnabled)
					return;
				var gestureData = (GestureData)e.Parameter;
				var g = (PressHoldMoveGesture)gestureData.InputGesture;
				var hitModel = _services.GetHitModel(g.MouseHostPosition, null);
				// A press on an already selected element is left to the tasks that move the
				// selection.
				if (hitModel != null && _services.SelectionServices.IsSelected(hitModel))
					return;

				// Nothing is marked handled unless this task wins focus, so a refused focus leaves
				// the gesture untouched.
				if (!_services.MainTool.SetFocusedTask(this))
					return;

				gestureData.Handled = true;
				_moving = true;
				var mousePosition = g.MousePosition;
				var offset = _services.SceneEditorServices.CurrentView.Content.Viewbox.Offset;

				// Hidden for the whole drag and shown again in OnRelease.
				_services.AdornerHandlingServices.HideAdorner("ViewportPropertiesAdorner");

				// The operation's only participant is the viewbox, which is why CreateElement can
				// cast to Viewbox. The start rectangle is the current offset sized by the root
				// viewport width and the viewbox height.
				_helper.BeginOperation("Move", new HashSet<DataObject> { _services.SceneEditorServices.CurrentView.Content.Viewbox }, false, new Rect(offset.X, offset.Y, _services.RootModelViewport.Width, _services.SceneEditorServices.CurrentView.Content.Viewbox.ActualSize.Height), mousePosition, InteractiveOperation.Move);
				_helper.Move(mousePosition);
			}
			private void OnHoldMove(object sender, ExecutedToolEventArgs e)
			{
				if (!_moving)
					return;
				var gestureData = (GestureData)e.Parameter;
				var g = (MouseGesture)gestureData.InputGesture;
				gestureData.Handled = true;
				var mousePosition = g.MousePosition;
				_helper.Move(mousePosition);
			}
			private void OnRelease(object sender, ExecutedToolEventArgs e)
			{
				if (!_moving)
					return;
				// The operation is ended before focus is released, so the last offset is applied
				// while this task still owns the gesture.
				_helper.EndOperation();
				_moving = false;
				_services.AdornerHandlingServices.ShowAdorner("ViewportPropertiesAdorner");
				_services.MainTool.CleanFocusedTask();
			}

			private class Helper : InteractiveOperationHelper
			{
				public Helper(DesignerServices services)
					: base(services)
				{ }
				public override void Move(Point currentMousePosition)
				{
					// Mouse positions are mapped from adorner-layer to model-view coordinates, so
					// the deltas are in model units whatever the zoom.
					this.MouseMoveOperationHelper.Move(currentMousePosition, this.Services.LayerServices.AdornerLayerToModelViewTransformation);
				}
				protected override InteractiveOperationElement CreateElement(DataObject model, DesignerServices services, InteractiveOperationHelper interactiveOperationHelper, ICollection<DataObject> participantElements, InteractiveOperationCompositeElement composite)
				{
					return new ChromeElement((Viewbox)model, services, interactiveOperationHelper, participantElements);
				}
			}
			private class ChromeElement : ViewportIndependentInteractiveOperationElement
			{
				private readonly Viewbox _viewbox;
				public ChromeElement(Viewbox model, DesignerServices services, InteractiveOperationHelper helper, ICollection<DataObject> participantElements)
					: base(model, services, helper, participantElements)
				{
					_viewbox = model;
				}
				public sealed override void Move()
				{
					var services = (ViewDesignerServices)Services;
					int d1;
					int d2;
					// Only the top-left of NewBounds is used afterwards; the size of the viewbox
					// comes from its ActualSize.
					CalculateDeltas(out d1, out d2);
					InternalMove(false, d1, d2);
					int x = NewBounds.Left;
					int y = NewBounds.Top;

					var size = _viewbox.ActualSize;
					var viewSize = services.SceneEditorServices.CurrentView.Content.VisualCanvasSize;

					// Example: canvas width 1000, viewbox width 400, x 700 gives 700 + 400 > 1000,
					// so x becomes 600. If the viewbox is wider than the canvas, Math.Max keeps x
					// at 0.
					if (x < 0)
						x = 0;
					else if (x + size.Width > viewSize.Width)
						x = Math.Max(0, viewSize.Width - size.Width);

					if (y < 0)
						y = 0;
					else if (y + size.Height > viewSize.Height)
						y = Math.Max(0, viewSize.Height - size.Height);

					// The clamped point goes through the page viewport services as the new offset
					// instead of moving the model bounds.
					services.PageViewportServices.ChangeOffset(new Infragistics.Prototypes.Model.Primitives.Position(x, y), false);
				}
			}
		}
		#endregion

		#region Fields
		/// <summary>
		/// Identifies the <see cref="HasChrome"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty HasChromeProperty = DependencyProperty.Register("HasChrome", typeof(bool), typeof(ChromeAdorner), new PropertyMetadata(false));

		private readonly ViewDesignerServices _services;
		/// <summary>
		/// One transform instance, moved onto whichever canvas is the current template root.
		/// </summary>
		private readonly ScaleTransform _scale;
		/// <summary>
		/// Shift from the root's bounds before a template edit to the template root's bounds, kept
		/// until the edit ends.
		/// </summary>
		private Point _templateOffset;
		private Chrome _chrome;
		private Canvas _root;
		/// <summary>
		/// Set when an update arrives before the template parts exist; the next
		/// UpdatePositionAndSize replays it.
		/// </summary>
		private bool _pendingVisualUpdate;
		private FrameworkElement _noChrome;
		private int _noChromeBorderThinckess;
		/// <summary>
		/// Root model bounds from the latest UpdatePositionAndSize;
		/// TemplateEditorServicesOnEditStarted reads them as the position before the edit.
		/// </summary>
		private Rect _lastRootBounds;
		#endregion
		/// <summary>
		/// Initializes a new instance of the <see cref="ChromeAdorner"/> class.
		/// </summary>
		/// <param name="services">The designer services instance.</param>
		public ChromeAdorner(ViewDesignerServices services)
			: base(services)
		{
			_services = services;
			_scale = new ScaleTransform();
			// The drag task lives as long as the adorner, so the viewbox can be dragged whenever
			// the adorner is attached.
			Tasks.Add(new Task(_services));
			this.SetZIndex(AdornerIndex.Focused);
		}

		#region Properties
		/// <summary>
		/// Gets or sets whether the view has chrome.
		/// </summary>
		public bool HasChrome
		{
			get { return (bool)GetValue(HasChromeProperty); }
			set { SetValue(HasChromeProperty, value); }
		}
		/// <summary>
		/// Gets the thickness of the border for no chrome mode.
		/// </summary>
		public int NoChromeBorderThickness
		{
			get { return _noChromeBorderThinckess; }
		}
		#endregion

		/// <summary>
		/// Gets the view model.
		/// </summary>
		private Viewbox Viewbox
		{
			get { return _services.SceneEditorServices.CurrentView.Content.Viewbox; }
		}

		/// <summary>
		/// Initializes the visual adorner's template.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			var root = (Canvas)GetTemplateChild("LayoutRoot");
			if (root != _root)
			{
				// When the template root changes, the old canvas gives up the shared transform and
				// its children before the new one takes them.
				if (_root != null)
				{
					_root.RenderTransform = null;
					_root.Children.Clear();
				}
				_root = root;
				// An origin of 0,0 makes the scale grow right and down from the top-left corner,
				// which is where Canvas.Left/Top place the adorner.
				_root.RenderTransformOrigin = new Point(0, 0);
				_root.RenderTransform = _scale;
			}
			_chrome = (Chrome)GetTemplateChild("Chrome");
			_noChrome = (FrameworkElement)GetTemplateChild("NoChrome");
			// The stroke thickness is truncated to an int, so 1.5 becomes 1.
			_noChromeBorderThinckess = (int)((Rectangle)GetTemplateChild("NoChromeRectangle")).StrokeThickness;
		}


		/// <summary>
		/// Updates the transformation of the <see cref="DataObject"/> being adorned to reflect the layout and rendering color mode of the adorned <see cref="DataObject"/>.
		/// </summary>
		/// <param name="model">The <see cref="DataObject"/> being adorned.</param>
		/// <param name="visual">The visual of the <see cref="DataObject"/> being adorned.</param>
		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			UpdatePositionAndSize();
		}

		#region Notifications
		/// <summary>
		/// Called when the adorner is connected to a visual state.
		/// </summary>
		protected override void OnAdornerCreated()
		{
			_services.PageViewportServices.ViewportChanged += OnPageViewportChanged;
			_services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
			_services.TemplateEditorServices.EditStarted += TemplateEditorServicesOnEditStarted;
			_services.TemplateEditorServices.EditEnded += TemplateEditorServicesOnEditEnded;
			_services.RootContainerChanged += RootContainerChanged;
			// If the template has not been applied yet, this only marks the update as pending.
			UpdateVisual();
		}
		/// <summary>
		/// Called when the adorner is disconnected from a visual state .
		/// </summary>
		protected override void OnAdornerDisposed()
		{
			_services.PageViewportServices.ViewportChanged -= OnPageViewportChanged;
			_services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
			_services.TemplateEditorServices.EditStarted -= TemplateEditorServicesOnEditStarted;
			_services.TemplateEditorServices.EditEnded -= TemplateEditorServicesOnEditEnded;
			_services.RootContainerChanged -= RootContainerChanged;
		}
		private void OnPageViewportChanged(object sender, EventArgs e)
		{
			UpdateVisual();
		}

		
		private void TemplateEditorServicesOnEditEnded(object sender, EventArgs e)
		{
			_templateOffset = new Point();
			// After the edit the offset is zero and the stored bounds are those of the restored
			// root.
			_lastRootBounds = _services.TreeServices.GetModelBounds(_services.ModelTargetRoot);
		}
		private void TemplateEditorServicesOnEditStarted(object sender, EventArgs e)
		{
			var bounds = _services.TreeServices.GetModelBounds(_services.ModelTargetRoot);
			// Example: the root was at X 100 and the template root is at Left 40, so the offset X
			// is 60 and the chrome stays where the root was.
			_templateOffset = new Point(_lastRootBounds.X - bounds.Left, _lastRootBounds.Y - bounds.Top);
		}

		private void UpdateVisual()
		{
			if (_chrome != null)
			{
				// Cleared before UpdatePositionAndSize runs, so its pending check does not call
				// back into this method.
				_pendingVisualUpdate = false;
				_chrome.DisplayDevice(_services.PageViewportServices.CurrentDevice, _services.PageViewportServices.CurrentOrientation);
				HasChrome = _services.PageViewportServices.CurrentDevice != _services.PlatformInfo.DefaultDevice;

				UpdatePositionAndSize();
			}
			else
				_pendingVisualUpdate = true;
		}

		private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
		{
			UpdatePositionAndSize();
		}

		private void RootContainerChanged(object sender, EventArgs e)
		{
			// The adorner shows only while the root container is the active layer.
			Visibility = _services.GetRootContainer() == _services.LayerManager.ActiveLayer ? Visibility.Visible : Visibility.Collapsed;
		}
		#endregion

		private void UpdatePositionAndSize()
		{
			_lastRootBounds = _services.TreeServices.GetModelBounds(_services.ModelTargetRoot);
			// With empty bounds nothing is resized or placed, and a pending visual update stays
			// pending.
			if (_lastRootBounds.IsEmpty)
				return;

			if (_pendingVisualUpdate)
				UpdateVisual();
			if (_chrome == null)
				return;

			var viewbox = Viewbox;
			var size = viewbox.ActualSize;
			_chrome.CanvasWidth = size.Width;
			_chrome.CanvasHeight = size.Height;
			_noChrome.Width = size.Width;
			_noChrome.Height = size.Height;

			_chrome.Opacity = Design.GetDesignTimeOpacity(viewbox);
			// At zero design-time opacity the chrome stops taking hits and drops to the Tooltip
			// z-index.
			var visible = _chrome.Opacity > 0;
			_chrome.IsHitTestVisible = visible;
			if (visible)
				this.SetZIndex(AdornerIndex.Focused);
			else
				this.SetZIndex(AdornerIndex.Tooltip);

			Rect bounds;
			if (HasChrome)
			{
				// Zoom is a percentage, so 150 gives a scale of 1.5. Only with chrome is the
				// position shifted by the viewbox offset; the template offset applies in both
				// cases.
				_scale.ScaleX = _scale.ScaleY = _services.Surface.Zoom / 100.0;
				bounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(_lastRootBounds.Move(viewbox.Offset.X + _templateOffset.X, viewbox.Offset.Y + _templateOffset.Y));
			}
			else
			{
				_scale.ScaleX = _scale.ScaleY = 1.0;
				bounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(_lastRootBounds.Move(_templateOffset.X, _templateOffset.Y));
			}
			// Only the position is set here; the size comes from the chrome canvas and NoChrome
			// values set above.
			Canvas.SetLeft(this, bounds.X);
			Canvas.SetTop(this, bounds.Y);
		}
	}
}

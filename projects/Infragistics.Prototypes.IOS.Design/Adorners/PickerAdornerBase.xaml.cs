using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Effects;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Design.Controls;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using SelectionChangedEventArgs = Infragistics.Designers.Services.SelectionChangedEventArgs;
using Viewbox = Infragistics.Prototypes.Model.Views.Viewbox;

namespace Infragistics.Prototypes.IOS.Design.Adorners
{
	public partial class PickerAdornerBase : BaseUserControlAdorner, IHittableAdorner, IPickerAdornerBase
	{
		/// <summary>
		/// Tracks the visibility chosen by Show and Hide, so that ending an interactive operation
		/// restores that visibility instead of forcing the adorner visible.
		/// </summary>
		private bool _isVisible = true;
		/// <summary>
		/// Fixed tablet picker width and height, in unzoomed units. AdjustZoom scales the whole
		/// adorner afterwards.
		/// </summary>
		private const int IPadWidth = 332;
		private const int IPadHeight = 247;
		/// <summary>
		/// Phone picker heights, picked by device orientation in UpdateHeightAndDevice.
		/// </summary>
		private const int LandscapeHeight = 162;
		private const int PortraitHeight = 216;

		private readonly ViewDesignerServices _services;
		private Viewbox _viewBox;
		private PropertyEditorAdornerProvider _propertyEditorAdornerProvider;

		public PickerAdornerBase(ViewDesignerServices services)
			: base(services, false)
		{
			InitializeComponent();
			// Starts in the Selected state. SelectionChanged and UpdateAdornerPositionAndSize
			// switch it once the real selection is known.
			VisualStateManager.GoToState(this, "Selected", false);
			_services = services;

			// after the main initialization is complete, apply the default fading.
			SendToBackDisabled();

			PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
			UpdateAdornerEnable();
		}

		/// <summary>
		/// On a phone the picker is docked over the screen, so holding and moving over it must
		/// reach the elements underneath.
		/// </summary>
		public bool HittableOnHoldAndMove { get { return !IsForIphone(); } }

		public bool HittableOnRightClick { get { return true; } }

		public bool HittableOnButtonDown { get { return true; } }

		public bool EditEnabled
		{
			get;
			private set;
		}

		public bool IsOnTop
		{
			get
			{
				return Canvas.GetZIndex(this) == (int)AdornerIndex.Second;
			}
		}

		public bool IsOnBottom
		{
			get
			{
				return Canvas.GetZIndex(this) == (int)AdornerIndex.Default;
			}
		}

		/// <summary>
		/// Resolved from the container on first use and cached after that.
		/// </summary>
		private PropertyEditorAdornerProvider PropertyEditorAdornerProvider
		{
			get
			{
				if (_propertyEditorAdornerProvider == null)
				{
					_propertyEditorAdornerProvider = _services.ContainerServices.GetExportedValue<PropertyEditorAdornerProvider>();
				}
				return _propertyEditorAdornerProvider;
			}
		}

		public bool IsForIphone()
		{
			return DeviceInfo.IsIphone(_services.View.Device.Id);
		}

		/// <summary>
		/// Decides visibility first, then editability. Every early return before Show leaves the
		/// adorner collapsed. Every one after Show leaves it visible but disabled and behind the
		/// elements.
		/// </summary>
		public void UpdateAdornerEnable()
		{
			// hide by default
			Hide();

			ViewElement root = _services.GetRootContainer() as ViewElement;

			// if there's no root, then hide.
			if (root == null)
				return;

			// if there is no unique adorned model, then hide.
			if (AdornedModel == null)
				return;

			var adornedElementBounds = _services.Tree.GetBounds(AdornedModel);

			if (adornedElementBounds.IsEmpty)
				return;

			ViewElement adornedViewElement = AdornedModel as ViewElement;

			// if the element is hidden, don't show either.
			if (_services.TreeServices.IsAnyAncestorOrSelfHidden(adornedViewElement))
			{
				return;
			}

			Show();

			// Phone pickers are docked at the same spot, so with a multi-selection none of them
			// may take input.
			if (_services.SelectionServices.Selection.Count() > 1 && IsForIphone())
			{
				DisableAdorner();
				return;
			}

			// in the case that the current selection is a DatePicker or TimePicker, but there is a picker for another control, we should disable the current adorner.
			// we need to do this since we always create pickers for all the controls in a viewport, even if they are not selected.
			if (_services.SelectionServices.Selection.Count() == 1
				&& IsForIphone()
				&& _services.SelectionServices.Selection.Single() is IDisplaysPicker
				&& _services.SelectionServices.Selection.Single() != AdornedModel)
			{
				DisableAdorner();
				return;
			}

			// if the element is locked, don't allow selection either.
			if (_services.TreeServices.IsAnyAncestorOrSelfLocked(adornedViewElement))
			{
				DisableAdorner();
				return;
			}

			// root adorner is not allowed for elements outside the root.
			if (!root.IsAncestorOf(adornedViewElement))
			{
				DisableAdorner();
				return;
			}

			// root adorner is not allowed for elements in the root, but which belong to a group that is not the root.
			// we don't want adornment for those.
			Group containingGroup = _services.GroupingServices.GroupAncestorForElement(adornedViewElement);

			if (containingGroup != null && containingGroup != root)
			{
				DisableAdorner();
				return;
			}

			EnableAdorner();
		}

		public void Show()
		{
			_isVisible = true;
			Visibility = Visibility.Visible;
		}

		public void Hide()
		{
			_isVisible = false;
			Visibility = Visibility.Collapsed;
		}

		/// <summary>
		/// Brings the adorner up to the root-element layer only when it is at the very bottom. An
		/// adorner already raised to the top stays there.
		/// </summary>
		public virtual void EnableAdorner()
		{
			// if the adorner is behind, we need to bring it to front.
			if (IsOnBottom)
			{
				SendToBackEnabled();
			}

			EditEnabled = true;
			VisualStateManager.GoToState(this, "EnableEdit", true);
		}

		/// <summary>
		/// Disables the root adorner and marks it for remove.
		/// </summary>
		public virtual void DisableAdorner()
		{
			// if the adorner is at the top, we should put in back to behind.
			SendToBackDisabled();

			EditEnabled = false;
			VisualStateManager.GoToState(this, "DisableEdit", true);
		}

		public void SendToBackDisabled()
		{
			SetZIndex(AdornerIndex.Default);
		}

		public void SendToBackEnabled()
		{
			SetZIndex(AdornerIndex.First);
		}

		public void BringToFront()
		{
			SetZIndex(AdornerIndex.Second);
		}

		/// <summary>
		/// Updates the size and position of the adorner.
		/// </summary>
		/// <param name="model"></param>
		/// <param name="visual"></param>
		public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
		{
			UpdateAdornerPositionAndSize();
			UpdateAdornerEnable();
		}

		protected override void OnAdornerCreated()
		{
			base.OnAdornerCreated();

			_services.ViewportServices.ViewportChanged += ViewportChanged;
			_services.SelectionServices.SelectionChanged += SelectionChanged;
			_services.View.Device.PropertyChanged += DevicePropertyChanged;
			_services.InteractiveOperationsServices.OperationBegan += InteractiveOperationsServicesOperationBegan;
			_services.InteractiveOperationsServices.OperationEnded += InteractiveOperationsServicesOperationEnded;
			// Keeps the viewbox captured here so the same instance is unsubscribed on disposal,
			// even if the current view changes later.
			_viewBox = _services.SceneEditorServices.CurrentView.Content.Viewbox;
			_viewBox.PropertyChanged += ViewboxPropertyChanged;
			AdornedModel.PropertyChanged += AdornedModelPropertyChanged;
			AdornedVisual.Unloaded += VisualUnloaded;
			AdornedVisual.Loaded += VisualLoaded;

		}

		protected override void OnAdornerDisposed()
		{
			base.OnAdornerDisposed();
			PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);
			_services.ViewportServices.ViewportChanged -= ViewportChanged;
			_services.SelectionServices.SelectionChanged -= SelectionChanged;
			_services.View.Device.PropertyChanged -= DevicePropertyChanged;
			_services.InteractiveOperationsServices.OperationBegan -= InteractiveOperationsServicesOperationBegan;
			_services.InteractiveOperationsServices.OperationEnded -= InteractiveOperationsServicesOperationEnded;
			if (_viewBox != null)
			{
				_viewBox.PropertyChanged -= ViewboxPropertyChanged;
			}
			AdornedModel.PropertyChanged -= AdornedModelPropertyChanged;
			AdornedVisual.Unloaded -= VisualUnloaded;
			AdornedVisual.Loaded -= VisualLoaded;
		}

		private void VisualLoaded(object sender, RoutedEventArgs e)
		{
			UpdateAdornerEnable();
		}

		private void VisualUnloaded(object sender, RoutedEventArgs e)
		{
			UpdateAdornerEnable();
		}

		/// <summary>
		/// Only a change to the locked extension can change editability, so other model changes are
		/// ignored here.
		/// </summary>
		private void AdornedModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			if (e.Property != ControlExtensions.LockedExtensionProperty)
				return;

			UpdateAdornerEnable();
		}

		private void ViewboxPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			UpdateAdornerPositionAndSize();
		}

		/// <summary>
		/// unviersal method to set the adorner's position and size.
		/// </summary>
		private void UpdateAdornerPositionAndSize()
		{
			// Configure may not have run yet.
			if (AdornedModel == null || AdornedVisual == null)
				return;

			UpdateHeightAndDevice();

			Point adornerPosition;

			// Phones dock the picker to the bottom edge of the visible viewbox, at full viewbox
			// width. Tablets float it next to the adorned element.
			if (IsForIphone())
			{
				Width = _services.View.Content.Viewbox.ActualSize.Width;

				// Bottom-aligned in model space. For example, a viewbox 568 high at offset Y 100
				// with a 216-high picker gives a top of 100 + 568 - 216 = 452.
				var modelPoint = new Point(_viewBox.Offset.X, _viewBox.Offset.Y + _services.View.Content.Viewbox.ActualSize.Height - LayoutRoot.ActualHeight);
				var floatingPositionRect = MatrixExtensions.TransformBounds(Services.LayerServices.ModelViewToAdornerLayerTransformation,
					new Rect(modelPoint.X, modelPoint.Y, ActualWidth, LayoutRoot.ActualHeight)
				);

				adornerPosition = new Point(floatingPositionRect.Left, floatingPositionRect.Top);
				VisualStateManager.GoToState(this, "Docked", false);
			}
			else
			{
				// in IPad, we calculate position.
				if (!AdornedVisual.IsInVisualTree())
					return;

				Width = IPadWidth;

				var adornedHeight = AdornedVisual.ActualHeight;
				var positionParent = this.FindVisualAncestorByType<Canvas>();
				var adornedTopLeft = AdornedVisual.TransformToVisual(positionParent).Transform(new Point());
				var zoom = _services.ViewportServices.Zoom;
				// Zoom is a percentage, so heights are multiplied by zoom / 100. At 150 percent a
				// 40-high element takes 60 on the canvas.
				var elementHeightUsedByZoom = adornedHeight * zoom / 100;
				var scrollViewerHeightUsedByZoom = ActualHeight * zoom / 100;
				var bottomEdge = adornedTopLeft.Y + elementHeightUsedByZoom + scrollViewerHeightUsedByZoom;


				// Goes below the element when the picker still fits inside the canvas height.
				// Otherwise it goes above, which can push it past the canvas top.
				if (bottomEdge < positionParent.ActualHeight)
				{
					// place it down.
					adornerPosition = new Point(adornedTopLeft.X, adornedTopLeft.Y + elementHeightUsedByZoom);
					VisualStateManager.GoToState(this, "FloatingAtBottom", false);
				}
				else
				{
					// place it up
					adornerPosition = new Point(adornedTopLeft.X, adornedTopLeft.Y - scrollViewerHeightUsedByZoom);
					VisualStateManager.GoToState(this, "FloatingAtTop", false);
				}
			}
			VisualStateManager.GoToState(this, _services.SelectionServices.IsSelected(AdornedModel) ? "Selected" : "Unselected", false);
			Canvas.SetLeft(this, adornerPosition.X);
			Canvas.SetTop(this, adornerPosition.Y);
			// The scale is applied last, so Left and Top stay in unscaled canvas units and the
			// picker grows from its top-left corner.
			AdjustZoom(_services.ViewportServices.Zoom);
		}

		private void InteractiveOperationsServicesOperationBegan(object sender, EventArgs e)
		{
			// Only the phone picker is hidden during drags and resizes, since it covers the bottom
			// of the screen. The tablet picker stays shown.
			if (IsForIphone())
			{
				Visibility = Visibility.Collapsed;
			}
		}

		private void InteractiveOperationsServicesOperationEnded(object sender, EventArgs e)
		{
			Visibility = _isVisible ? Visibility.Visible : Visibility.Collapsed;
		}

		private void DevicePropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			// Only orientation and device changes affect the picker height.
			if (e.Property == DeviceInfo.OrientationProperty || e.Property == DeviceInfo.IdProperty)
			{
				UpdateHeightAndDevice();
			}
		}

		/// <summary>
		/// Updates the height depending of the platform and orientation.
		/// </summary>
		private void UpdateHeightAndDevice()
		{
			VisualStateManager.GoToState(this, IsForIphone() ? "iPhone" : "iPad", false);

			if (IsForIphone())
			{
				// For example, a phone in portrait gets 216 and in landscape 162.
				LayoutRoot.Height = _services.View.Device.Orientation == DeviceOrientation.Portrait ? PortraitHeight : LandscapeHeight;
			}
			else
			{
				LayoutRoot.Height = IPadHeight;
			}
		}

		/// <summary>
		/// Whenever the selection changes, we change the appearance of the adorner.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (_services.SelectionServices.Selection.Contains(AdornedModel))
			{
				// tell the property editor about us, so it can reposition certain property editors when root adorner changes.
				// this needs to happen here because SelectioNUnchanged is always called before SelectionChanged.
				PropertyEditorAdornerProvider.AddAdornerToConsiderForPositioning(this);
				VisualStateManager.GoToState(this, "Selected", true);
			}
			else
			{
				PropertyEditorAdornerProvider.RemoveAdornerToConsiderForPositioning(this);
				VisualStateManager.GoToState(this, "Unselected", true);
			}
		}

		private void ViewportChanged(object sender, ViewportChangedEventArgs e)
		{
			// Pure scrolling keeps the zoom the same, so the scale is reapplied only when the zoom
			// actually changes.
			if (e.NewZoom != e.OldZoom)
			{
				AdjustZoom(e.NewZoom);
			}
		}

		private void AdjustZoom(double zoom)
		{
			RenderTransform = new ScaleTransform() { ScaleX = zoom / 100, ScaleY = zoom / 100 };
		}
	}
}

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
	using Infragistics.Prototypes.Documents.Views.Services;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Model.Views.Primitives;
	using System;
	using System.Windows.Media;
	using System.Linq;


	/// <summary>
	/// Defines a view model that determines canvas properties.
	/// </summary>
	public class CanvasViewModel : ViewModelBase
	{
		/// <summary>
		/// Held for the view model's lifetime. ViewportChanged is subscribed only while bound.
		/// </summary>
		private ViewDesignerServices _services;
		private int _canvasWidth;
		private int _canvasHeight;
		private Color _canvasBackgrond;
		private bool _hasChrome;

		/// <summary>
		/// Initializes a new instance of the <see cref="CanvasViewModel"/> class.
		/// </summary>
		/// <param name="services">The designer services instance.</param>
		public CanvasViewModel(ViewDesignerServices services)
		{
			_services = services;
		}

		/// <summary>
		/// Gets or sets the canvas background.
		/// </summary>
		public Color CanvasBackground
		{
			get { return _canvasBackgrond; }
			set { SetValue(ref _canvasBackgrond, value); }
		}

		/// <summary>
		/// Gets or sets the canvas width.
		/// </summary>
		public int CanvasWidth
		{
			get { return _canvasWidth; }
			set { SetValue(ref _canvasWidth, value); }
		}
		/// <summary>
		/// Gets or sets the canvas height.
		/// </summary>
		public int CanvasHeight
		{
			get { return _canvasHeight; }
			set { SetValue(ref _canvasHeight, value); }
		}

		/// <summary>
		/// Gets or sets whether the view has chrome.
		/// </summary>
		public bool HasChrome
		{
			get { return _hasChrome; }
			set { SetValue(ref _hasChrome, value); }
		}


		/// <summary>
		/// Called when view model is bound to its view.
		/// </summary>
		protected override void OnBind()
		{
			base.OnBind();
			// Refresh before subscribing so the view gets current values on bind. Later changes
			// arrive through ViewportChanged.
			UpdateProperties();
			_services.PageViewportServices.ViewportChanged += OnViewportChanged;
		}

		/// <summary>
		/// Called when view model is unbound from its view.
		/// </summary>
		protected override void OnUnbind()
		{
			base.OnUnbind();
			// Pairs with the subscription in OnBind. Without it the service keeps updating this
			// view model after it is unbound.
			_services.PageViewportServices.ViewportChanged -= OnViewportChanged;
		}

		private void OnViewportChanged(object sender, EventArgs e)
		{
			UpdateProperties();
		}


		private void UpdateProperties()
		{
			var size = _services.PageViewportServices.CanvasSize;
			CanvasWidth = size.Width;
			CanvasHeight = size.Height;
			CanvasBackground = _services.SceneView.Content.Background;
			// Chrome is shown for every device except the platform default, the same rule
			// ChromeAdorner uses.
			HasChrome = _services.PageViewportServices.CurrentDevice != _services.PlatformInfo.DefaultDevice;
		}
	}
}

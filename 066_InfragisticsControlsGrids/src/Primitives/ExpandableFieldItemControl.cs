/*
 * Turns a field item into a toggle for a pop-up panel. OnApplyTemplate wraps the template's pop-up
 * child in a new grid, placing a translucent gray layer behind it. When IsExpanded becomes true,
 * and on each host resize while it stays expanded, LayoutOutsideArea stretches that layer over the
 * whole host area. A size change of the panel moves it so it stays inside the host. OK and Cancel
 * both only set IsExpanded to false and are the points subclasses override to commit or discard; a
 * click on the gray layer or the Escape key calls Cancel.
 */
using System;

using System.Windows;

using System.Windows.Controls;

using System.Windows.Controls.Primitives;

using System.Windows.Input;

using System.Windows.Interop;

using System.Windows.Media;



namespace Infragistics.Controls.Grids.Primitives

{


	/// <summary>

	/// Represents a FieldItem base class that supports expanding/collapsing content as pop-up.

	/// </summary>

	[TemplatePart(Name = "Root", Type = typeof(Grid))]

	[TemplatePart(Name = "Popup", Type = typeof(Popup))]

	public abstract class ExpandableFieldItemControl : FieldItemControl

	{

		#region Private members


		/// <summary>
		/// The template part named "Popup". OnApplyTemplate replaces its Child with a wrapping grid
		/// and reverts this when a new template is applied.
		/// </summary>
		private Popup _popup;

		/// <summary>
		/// The template's original pop-up child, moved into the wrapping grid. Both layout methods
		/// set its MaxHeight, its alignment and its render transform.
		/// </summary>
		private FrameworkElement _popupChild;

		private Grid _root;

		/// <summary>
		/// Translucent layer that sits behind _popupChild inside the pop-up. Clicks on it cancel
		/// unless StaysOpenOnClick is set.
		/// </summary>
		private Grid _outsideArea;

		/// <summary>
		/// Host content captured on Loaded and unsubscribed on Unloaded, so the Resized handler is
		/// attached only while the control is loaded. LayoutOutsideArea reads the host size from
		/// it.
		/// </summary>
		private Content _content;

		#endregion // Private members



		#region Constructor



		/// <summary>

		/// Instantiates a new instance of the <see cref="ExpandableFieldItemControl"/> class.

		/// </summary>

		protected ExpandableFieldItemControl()

		{

			this.DefaultStyleKey = typeof(ExpandableFieldItemControl);

			this.Loaded += this.ExpandableFieldItemControl_Loaded;

			this.Unloaded += this.ExpandableFieldItemControl_Unloaded;

		}



		#endregion




		#region Public members



		#region Events


		/// <summary>
		/// Raised after every IsExpanded change. When expanding, it is raised after the gray layer
		/// has been laid out.
		/// </summary>
		public event EventHandler<EventArgs> IsExpandedChanged;



		#endregion // Events



		#region Properties



		/// <summary>

		/// Gets or sets whether control is expandable.

		/// </summary>

		public bool IsExpandable

		{

			get { return (bool)this.GetValue(IsExpandableProperty); }

			set { this.SetValue(IsExpandableProperty, value); }

		}



		/// <summary>

		/// Gets or sets whether control is expanded.

		/// </summary>

		public bool IsExpanded

		{

			get { return (bool)this.GetValue(IsExpandedProperty); }

			set { this.SetValue(IsExpandedProperty, value); }

		}



		/// <summary>

		/// Gets or sets expanded area content.

		/// </summary>

		public object ExpansionAreaContent

		{

			get { return this.GetValue(ExpansionAreaContentProperty); }

			set { this.SetValue(ExpansionAreaContentProperty, value); }

		}



		/// <summary>

		/// Gets or sets a template for expanded area content.

		/// </summary>

		public DataTemplate ExpansionAreaContentTemplate

		{

			get { return (DataTemplate)this.GetValue(ExpansionAreaContentTemplateProperty); }

			set { this.SetValue(ExpansionAreaContentTemplateProperty, value); }

		}



		/// <summary>

		/// Gets or sets expanded area's max height.

		/// </summary>

		public double ExpansionAreaMaxHeight

		{

			get { return (double)this.GetValue(ExpansionAreaMaxHeightProperty); }

			set { this.SetValue(ExpansionAreaMaxHeightProperty, value); }

		}



		#region DependencyProperties



		public static readonly DependencyProperty IsExpandableProperty =

			DependencyProperty.Register("IsExpandable",

										typeof(bool),

										typeof(ExpandableFieldItemControl),

										new PropertyMetadata(true));



		/// <summary>
		/// No default value is given, so IsExpanded starts false. Every change runs through the
		/// static callback and then the virtual OnIsExpandedChanged.
		/// </summary>
		public static readonly DependencyProperty IsExpandedProperty =

			DependencyProperty.Register("IsExpanded",

										typeof(bool),

										typeof(ExpandableFieldItemControl),

										new PropertyMetadata(OnIsExpandedChanged));



		public static readonly DependencyProperty ExpansionAreaContentProperty =

			DependencyProperty.Register("ExpansionAreaContent",

										typeof(object),

										typeof(ExpandableFieldItemControl),

										null);



		/// <summary>
		/// NaN means there is no explicit limit. The panel's MaxHeight then defaults to a third of
		/// the host height, converted to local units.
		/// </summary>
		public static readonly DependencyProperty ExpansionAreaMaxHeightProperty =

			DependencyProperty.Register("ExpansionAreaMaxHeight",

										typeof(double),

										typeof(ExpandableFieldItemControl),

										new PropertyMetadata(double.NaN));



		public static readonly DependencyProperty ExpansionAreaContentTemplateProperty =

			DependencyProperty.Register("ExpansionAreaContentTemplate",

										typeof(DataTemplate),

										typeof(ExpandableFieldItemControl),

										new PropertyMetadata(OnExpansionAreaContentTemplateChanged));



		private static void OnExpansionAreaContentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)

		{



		}



		#endregion // DependencyProperties



		#endregion // Properties



		#region Member

		/// <summary>
		/// When true, LayoutOutsideArea shrinks the gray layer to zero size, and clicks outside the
		/// panel do not cancel.
		/// </summary>
		protected bool StaysOpenOnClick
		{
			get;
			set;
		}



		#endregion // Member

		#region Functionality



		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();



			// unhook from previous instance (if any)

			if (_popup != null)
			{
				// A reapplied template first detaches the Escape handler from the old wrapper. It
				// then empties the old pop-up and removes its local IsOpen value, so the old parts
				// stop routing keys into this control.
				if (_popup.Child != null)
				{
					_popup.Child.KeyUp -= this.OutsideArea_KeyUp;
				}

				_popup.Child = null;

				_popup.ClearValue(Popup.IsOpenProperty);
			}



			_popup = this.GetTemplateChild("Popup") as Popup;

			_root = this.GetTemplateChild("Root") as Grid;



			// hook up new instance (if any)

			if (_popup != null && _root != null)
			{
				// The layer is built in code rather than in the template. Light gray at 0.3
				// opacity dims whatever lies behind the pop-up.
				_outsideArea = new Grid

				{

					Background = new SolidColorBrush(Colors.LightGray),

					Opacity = 0.3

				};



				// The original child is kept and later added after the layer, so it draws on top
				// of the layer.
				_popupChild = (FrameworkElement)_popup.Child;



				// Repositioning runs whenever the panel's size changes, for example once its
				// content has been measured.
				_popupChild.SizeChanged += this.ExpandableFieldItemControl_SizeChanged;



				Grid popupRoot = new Grid();

				// Replacing the pop-up's Child releases _popupChild from its parent. That must
				// happen before _popupChild can be added to popupRoot, because an element can have
				// only one parent.
				_popup.Child = popupRoot;



				popupRoot.Children.Add(_outsideArea);

				popupRoot.Children.Add(_popupChild);



				// A click on the root focuses this control and is marked handled, so it does not
				// bubble further.
				_root.MouseLeftButtonDown += this.Root_MouseLeftButtonDown;


				_outsideArea.MouseLeftButtonDown += this.OutsideArea_MouseLeftButtonDown;

				_popup.Child.KeyUp += this.OutsideArea_KeyUp;

				// The Escape handler is registered with handledEventsToo set to true, so it runs
				// even when an inner element has already handled the key.
				this.AddHandler(KeyUpEvent, new KeyEventHandler(this.OutsideArea_KeyUp), true);

			}
		}

		void ExpandableFieldItemControl_Unloaded(object sender, RoutedEventArgs e)
		{
			if (_content != null)
			{
				_content.Resized -= new EventHandler(Content_Resized);
			}
		}

		void ExpandableFieldItemControl_Loaded(object sender, RoutedEventArgs e)
		{
			// In Silverlight, Application.Current.Host.Content is the plug-in's content area. Its
			// actual size is the space the layer must cover.
			_content = Application.Current.Host.Content;
			_content.Resized += new EventHandler(Content_Resized);
		}

		void Content_Resized(object sender, EventArgs e)
		{
			// The layer is laid out only while expanded; a collapsed control is laid out again on
			// its next expand.
			if (this.IsExpanded)
				this.LayoutOutsideArea();
		}



		private void ExpandableFieldItemControl_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			if (_popupChild == null || _root == null)
			{
				return;
			}



			Content webContent = Application.Current.Host.Content;
			double maxWidth = webContent.ActualWidth;
			double maxHeight = webContent.ActualHeight;

			// TransformToVisual(null) maps from the root to the top-level visual, which gives the
			// root's position within the host.
			GeneralTransform rootToRoot = _root.TransformToVisual(null);


			// ratioPoint is the local-to-host scale per axis. Dividing host sizes by it converts
			// them to local units.
			Point ratioPoint = this.GetTransformRatio(rootToRoot);
			Point transformedRootPoint = rootToRoot.Transform(new Point(0, 0));



			// Example: host height 900 at scale 1 gives MaxHeight 300. At scale 2 it gives 150
			// local units, which is still 300 on screen.
			_popupChild.MaxHeight = double.IsNaN(this.ExpansionAreaMaxHeight) ? maxHeight / 3 / ratioPoint.Y : this.ExpansionAreaMaxHeight;

			_popupChild.HorizontalAlignment = HorizontalAlignment.Left;

			_popupChild.VerticalAlignment = VerticalAlignment.Top;



			double x = 0.0;

			double y = 0.0;



			// If the panel would run past the host's bottom edge, it is moved above the control.
			// Example at scale 1: root at y 800, ActualHeight 20, panel height 200, host height
			// 900; 800 + 200 > 900, so y = -20 - 200 = -220.
			if (transformedRootPoint.Y + _popupChild.DesiredSize.Height > maxHeight / ratioPoint.Y)
			{
				double oldArrangedHeight = this.ActualHeight / ratioPoint.Y;

				y = -oldArrangedHeight - _popupChild.DesiredSize.Height / ratioPoint.Y;
			}



			// Horizontal overflow shifts the panel left by the overflow amount. Example at scale
			// 1: root at x 700, panel width 400, host width 1000; x = 1000 - 1100 = -100.
			if (transformedRootPoint.X + _popupChild.DesiredSize.Width > maxWidth / ratioPoint.X)
			{
				x = maxWidth / ratioPoint.X - (transformedRootPoint.X + _popupChild.DesiredSize.Width);
				
			}



			// The offset is applied as a render transform, so it moves the panel without changing
			// its layout.
			_popupChild.RenderTransform = new TranslateTransform { X = x, Y = y };
		}



		/// <summary>

		/// Raises <see cref="IsExpandedChanged"/> event.

		/// </summary>

		protected virtual void OnIsExpandedChanged()

		{

			if (this.IsExpanded == true)

			{

				// The layer is laid out before the event is raised, so handlers see it already in
				// place.
				this.LayoutOutsideArea();

			}



			EventHandler<EventArgs> expandedChanged = this.IsExpandedChanged;

			if (expandedChanged != null)

			{

				expandedChanged(this, EventArgs.Empty);

			}

		}



		/// <summary>

		/// Returns true if the control supports the given command workflow.

		/// </summary>

		/// <param name="command">The command workflow to test for support.</param>

		/// <returns>true if the command is supported. false if not.</returns>

		protected override bool SupportsCommand(ICommand command)

		{

			// These four commands are handled here. GetParameter passes this control as their
			// argument.
			if (command is ExpandableFieldItemOKCommand ||

				command is ExpandableFieldItemCancelCommand ||
				command is ExpandableFieldItemStartPeekCommand ||
				command is ExpandableFieldItemStopPeekCommand)

				return true;



			return base.SupportsCommand(command);

		}



		/// <summary>

		/// Gets the command parameter for the given command source.

		/// </summary>

		/// <param name="source">The command source to get the parameter from.</param>

		/// <returns>An object representing the command argument.</returns>

		protected override object GetParameter(CommandSource source)

		{

			if (source.Command is ExpandableFieldItemOKCommand || 
				source.Command is ExpandableFieldItemCancelCommand ||
				source.Command is ExpandableFieldItemStartPeekCommand ||
				source.Command is ExpandableFieldItemStopPeekCommand)

				return this;



			return base.GetParameter(source);

		}



		/// <summary>
		/// The base implementation only collapses the pop-up. Overrides commit their changes first
		/// and then call it.
		/// </summary>
		public virtual void OK()

		{

			this.IsExpanded = false;

		}



		/// <summary>
		/// Reached from the cancel command, the Escape key and clicks on the gray layer. The base
		/// implementation only collapses the pop-up.
		/// </summary>
		public virtual void Cancel()

		{

			this.IsExpanded = false;

		}

		public virtual void StartPeek()
		{
			// Switches the visual state without a transition. StopPeek returns to
			// NormalTransparency.
			VisualStateManager.GoToState(this, "PeekTransparency", false);
		}

		public virtual void StopPeek()
		{			
			VisualStateManager.GoToState(this, "NormalTransparency", false);
		}



		#region Property Changed Callbacks



		private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)

		{

			ExpandableFieldItemControl control = d as ExpandableFieldItemControl;

			if (control == null)

			{

				return;

			}



			// The static callback forwards to the virtual instance method so that subclasses can
			// react to expansion.
			control.OnIsExpandedChanged();

		}



		#endregion // Property Changed Callbacks



		#region Helpers



		/// <summary>
		/// The offsets undo both the root's host position and the control's height, so the layer's
		/// top-left lands on the host origin. Example at scale 1: root at (50, 100), ActualHeight
		/// 20; the layer moves by (-50, -120) and takes the host's size.
		/// </summary>
		private void LayoutOutsideArea()

		{
			if (_popupChild == null || _root == null)
			{
				return;
			}

			double maxWidth = _content.ActualWidth;
			double maxHeight = _content.ActualHeight;

			GeneralTransform rootToRoot = _root.TransformToVisual(null);


			Point ratioPoint = this.GetTransformRatio(rootToRoot);
			Point transformedRootPoint = rootToRoot.Transform(new Point(0, 0));


			_popupChild.MaxHeight = double.IsNaN(this.ExpansionAreaMaxHeight) ? maxHeight / 3 / ratioPoint.Y : this.ExpansionAreaMaxHeight;

			_popupChild.HorizontalAlignment = HorizontalAlignment.Left;

			_popupChild.VerticalAlignment = VerticalAlignment.Top;

			if (!this.StaysOpenOnClick)
			{
				double oldArrangedHeight = this.ActualHeight / ratioPoint.Y;

				double x = -transformedRootPoint.X / ratioPoint.X;
				double y = -transformedRootPoint.Y / ratioPoint.Y - oldArrangedHeight;
				_outsideArea.Width = maxWidth / ratioPoint.X;
				_outsideArea.Height = maxHeight / ratioPoint.Y;

				_outsideArea.RenderTransform = new TranslateTransform

				{

					X = x,

					Y = y

				};
			}
			else
			{
				// With StaysOpenOnClick set, the layer collapses to nothing, so nothing is dimmed
				// and no click outside is caught.
				_outsideArea.Width = 0;
				_outsideArea.Height = 0;

				_outsideArea.RenderTransform = new TranslateTransform

				{

					X = 0,

					Y = 0

				};
			}

		}



		/// <summary>
		/// Maps (0,0) and (1,1) and takes the absolute difference per axis, which gives the scale
		/// without the offset. Example: a scale of 1.5 with offset (10,20) maps them to (10,20) and
		/// (11.5,21.5), giving (1.5,1.5).
		/// </summary>
		private Point GetTransformRatio(GeneralTransform transform)
		{
			Point p = new Point(0, 0);
			Point p1 = new Point(1, 1);

			Point p2 = transform.Transform(p);
			Point p3 = transform.Transform(p1);

			double ratioX = Math.Abs(p3.X - p2.X);
			double ratioY = Math.Abs(p3.Y - p2.Y);

			return new Point(ratioX, ratioY);
		}

		private void OutsideArea_KeyUp(object sender, KeyEventArgs e)

		{

			// Only Escape, and only while expanded, cancels the pop-up; all other keys are
			// ignored.
			if (this.IsExpanded == true && e.Key == Key.Escape)

			{

				this.Cancel();

			}

		}



		private void Root_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)

		{

			this.Focus();

			e.Handled = true;

		}



		private void OutsideArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
		{
			if (!this.StaysOpenOnClick)
			{
				this.Cancel();
			}
		}



		#endregion // Helpers



		#endregion // Functionality



		#endregion Public members

	}

}

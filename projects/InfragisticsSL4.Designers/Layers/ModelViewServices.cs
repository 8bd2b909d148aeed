using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using System.Windows.Media.Imaging;


namespace Infragistics.Designers.Layers
{
	/// <summary>
	/// Encapsulates common services used on Model View Objects (MVO).
	/// </summary>
	/// <remarks>
	/// <para class="body">
	/// Using this class you can easily find Model View Objects (MVO) based on their positioning
	/// both on the model and the view side.
	/// </para>
	/// </remarks>
	[PartMetadata( "Accessibility", "PrivateAsPublicPart" )]
	[Export(typeof(Infragistics.Designers.Services.IModelViewServices))]
	public class ModelViewServices : Infragistics.Designers.Services.IModelViewServices
	{
		#region Member Variables

		private readonly ModelViewLayer		_modelViewLayer;

		#endregion //Member Variables

		#region Constructor

		[ImportingConstructor]
		/// <summary>
		/// Initializes a new instance of the <see cref="ModelViewServices"/> class.
		/// </summary>
		public ModelViewServices(ModelViewLayer modelViewLayer)
		{
			_modelViewLayer = modelViewLayer;

			//	Proxyfy layer's events.
			_modelViewLayer.RootAddedToVisualTree += ( sender, args ) => NotifyRootAddedToVisualTree( args );
			_modelViewLayer.ChildAddedToVisualTree += ( sender, args ) => NotifyAddedToVisualTree( args );
			_modelViewLayer.RootRemovedFromVisualTree += ( sender, args ) => NotifyRootRemovedFromVisualTree( args );
			_modelViewLayer.ChildRemovedFromVisualTree += ( sender, args ) => NotifyRemovedFromVisualTree( args );
		}

		#endregion //Constructor		
    
		#region Methods

		public void SetIgnorePredicate( Func<DataObject, UIElement, bool> ignorePredicate )
		{
			_modelViewLayer.SetIgnorePredicate( ignorePredicate );
		}

		/// <summary>
		/// Returns the model associated with the given shape.
		/// </summary>
		/// <param name="shape">The shape to query.</param>
		/// <returns>The model of the shape.</returns>
		public DataObject GetModelFor( UIElement shape )
		{
			return _modelViewLayer.GetModelFor( shape );
		}

		public IRenderContext GetRenderContextFor( DataObject model )
		{
			return _modelViewLayer.GetRenderContextFor( model );
		}

		/// <summary>
		/// Returns the view associated with the given model. 
		/// </summary>
		/// <param name="model">The model.</param>
		/// <returns>The view for the given model.</returns>
		public UIElement GetViewFor( DataObject model )
		{
			return _modelViewLayer.GetViewFor( model );
		}

		/// <summary>
		/// Returns the topmost model at the specified position, according to the given predicate.
		/// </summary>
		/// <param name="hostPosition">The position.</param>
		/// <param name="acceptCondition">The condition predicate.</param>
		/// <returns>The found model.</returns>
		public DataObject GetTopmostModelAt( Point hostPosition, Func<DataObject, bool> acceptCondition = null )
		{
			return _modelViewLayer.GetTopmostModelAt( hostPosition, acceptCondition );
		}

		public IEnumerable<DataObject> GetModelsIn( Rect area, Func< DataObject, bool > acceptCondition = null )
		{
			return _modelViewLayer.GetModelsIn( area, acceptCondition );
		}

		public void SetHitTestableElementRoot( UIElement hitTestableRoot )
		{
			_modelViewLayer.SetHitTestableElementRoot( hitTestableRoot );
		}

		public IEnumerable<DataObject> GetModelsAt( Point hostPosition, Func<DataObject, bool> acceptCondition = null )
		{
			return _modelViewLayer.GetModelsAt( hostPosition, acceptCondition );
		}

		public IEnumerable<UIElement> HitTest( Point hostPosition, UIElement branch )
		{
			return _modelViewLayer.HitTest( hostPosition, branch );
		}

		public IEnumerable<UIElement> HitTest( Rect area, UIElement branch )
		{
			return _modelViewLayer.HitTest( area, branch );
		}

		public IEnumerable<DataObject> GetModelItemsTreeAt( Point hostPosition )
		{
			return _modelViewLayer.GetModelItemsTreeAt( hostPosition );
		}

		public System.Windows.Media.GeneralTransform GetGeneralTransformTo( UIElement targetElement )
		{
			return _modelViewLayer.GetGeneralTransformTo( targetElement );
		}

		/// <summary>
		/// This is the canvas that both visual-tree checks and GetBounds use as the layer boundary.
		/// </summary>
		public FrameworkElement LayerRootVisual
		{
			get
			{
				return _modelViewLayer.RootCanvas;
			}
		}

		/// <summary>
		/// Gets whether the the specified <see cref="FrameworkElement"/> is 
		/// actually physically present within the current visual tree.
		/// </summary>
		/// <param name="element">The visual element to check</param>
		/// <returns><see langword="true"/> if the specified element is loaded; otherwise, <see langword="false"/>.</returns>
		public bool IsLoaded( FrameworkElement element )
		{
			// Loaded means inside both the layer canvas and the application root visual, not
			// FrameworkElement's own loaded state.
			return this.IsInHostAndModelLayerVisualTree( element );
		}

		/// <summary>
		/// Retrieves the bounds of the specified model's view.
		/// </summary>
		/// <param name="model">The model whose view's position and size is queried.</param>
		/// <returns>A <see cref="Rect"/> instance containing the view's bounds in the <see cref="ModelViewLayer"/></returns>
		public Rect GetBounds( DataObject model )
		{
			Infragistics.Models.Data.DataContract.NotNull( model, "model" );

			// The cast requires views to be FrameworkElement. A view of any other UIElement type
			// throws InvalidCastException here.
			FrameworkElement visual = (FrameworkElement)this.GetViewFor( model );
			// A model with no view returns Rect.Empty, so callers must check IsEmpty before using
			// the coordinates.
			if ( visual == null )
				return Rect.Empty;

			return this.GetBounds( visual );
		}

		/// <summary>
		/// Retrieves the bounds of the specified view in <see cref="ModelViewLayer"/> coordinate space.
		/// </summary>
		/// <param name="element">The view whose position and size is queried.</param>
		/// <returns>A <see cref="Rect"/> instance containing the view's bounds in the <see cref="ModelViewLayer"/></returns>
		public Rect GetBounds( FrameworkElement element )
		{
			Infragistics.Models.Data.DataContract.NotNull( element, "element" );

			try
			{
				// Elements outside the layer's canvas have no transform into layer space, so they
				// yield Rect.Empty instead.
				if ( !this.IsInModelLayerVisualTree( element ) )
					return Rect.Empty;

				System.Windows.Media.GeneralTransform transform = _modelViewLayer.GetTransformFrom( element );

				// The top-left corner of the element's own space maps to the first corner of the
				// bounds.
				Point point1 = transform.Transform( new Point( 0, 0 ) );
				// The render size corner maps to the opposite corner. Rect(Point, Point)
				// normalizes the two corners, so a flipping transform still gives a positive width
				// and height. Only these two corners are transformed, so the result holds for
				// translate and scale but not for the outer box of a rotated element.
				Point point2 = transform.Transform( new Point( element.RenderSize.Width, element.RenderSize.Height ) );

				return new Rect( point1, point2 );
			}
			catch ( ArgumentException )
			{
				return Rect.Empty;
			}		
		}

		public WriteableBitmap RenderModelViewToBitmap( Size size, Transform transform )
		{
			return _modelViewLayer.RenderModelViewToBitmap( size, transform );
		}

		#region IModelViewServices implementation

		#region Methods Defenitions
		
		/// <summary>
		/// The walk must first reach the layer canvas and then continue up to
		/// Application.Current.RootVisual. Reaching the root visual without passing the canvas
		/// never returns true, and a detached subtree ends with a null parent and false.
		/// </summary>
		private bool IsInHostAndModelLayerVisualTree( UIElement element )
		{
			UIElement modelCanvas = this.LayerRootVisual;
			DependencyObject parent = element;
			do
			{
				if ( object.ReferenceEquals( modelCanvas, parent ) )
				{
					// This is true only when the layer canvas is itself the application root
					// visual. In that case both conditions are met at once.
					if ( modelCanvas == Application.Current.RootVisual )
						return true;

					// After the canvas is found, the target switches to the root visual, so a
					// later match proves the canvas is hosted in the live tree.
					modelCanvas = Application.Current.RootVisual;
				}

				parent = VisualTreeHelper.GetParent( parent );
			}
			while ( parent != null );

			return false;
		}

		/// <summary>
		/// Unlike the host check, this stops at the layer canvas and does not require that the
		/// canvas is attached to the application's root visual.
		/// </summary>
		private bool IsInModelLayerVisualTree( UIElement element )
		{

			UIElement ModelCanvas = this.LayerRootVisual;
			DependencyObject parent = element;
			do
			{
				if ( object.ReferenceEquals( ModelCanvas, parent ) )
					return true;

				parent = VisualTreeHelper.GetParent( parent );
			}
			while ( parent != null );

			return false;
		}

		#endregion

		#region Proxy methods to ModelViewLayer

		#region Method NotifyAddedToVisualTree

		private void NotifyAddedToVisualTree( RenderedViewEventArgs args )
		{
			// Raising is skipped when there are no subscribers. The field is read twice, so an
			// unsubscribe between the check and the call could leave it null.
			if ( this.ModelAddedToVisualTree != null )
				this.ModelAddedToVisualTree( this, args );
		}

		#endregion //Method NotifyAddedToVisualTree	
    
		#region Method NotifyRootAddedToVisualTree

		private void NotifyRootAddedToVisualTree( RenderedViewEventArgs args )
		{
			if ( this.RootModelAddedToVisualTree != null )
				this.RootModelAddedToVisualTree( this, args );
		}

		#endregion //Method NotifyRootAddedToVisualTree	
    
		#region Method NotifyRemovedFromVisualTree

		private void NotifyRemovedFromVisualTree( RenderedViewEventArgs args )
		{
			if ( this.ModelRemovedFromVisualTree != null )
				this.ModelRemovedFromVisualTree( this, args );
		}

		#endregion //Method NotifyRemovedFromVisualTree	
    
		#region Method NotifyRootRemovedFromVisualTree

		private void NotifyRootRemovedFromVisualTree( RenderedViewEventArgs args )
		{
			if ( this.RootModelRemovedFromVisualTree != null )
				this.RootModelRemovedFromVisualTree( this, args );
		}

		#endregion //Method NotifyRootRemovedFromVisualTree	

		#endregion //Proxy methods to ModelViewLayer

		#region Events Declarations

		public event EventHandler<RenderedViewEventArgs> ModelAddedToVisualTree;
		public event EventHandler<RenderedViewEventArgs> RootModelAddedToVisualTree;

		public event EventHandler<RenderedViewEventArgs> ModelRemovedFromVisualTree;
		public event EventHandler<RenderedViewEventArgs> RootModelRemovedFromVisualTree;
		
		#endregion

		#endregion //IModelViewServices implementation

		#endregion Methods
    
    
	}    
}

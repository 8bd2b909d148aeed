/*
 * Hosts a FlowDesignSurface in SurfaceContainer, clips it to the container's size, and finishes
 * setup when the surface raises Initialized. At that point it initializes the surface with the
 * flow and RenderOwner, loads the toolbox and quick actions once, initializes the services and
 * attaches the zoom control. Images enter through DropImage, called from drag-and-drop or from
 * FlowDesigner.AddImage. DropImage copies the file into the project's images folder, then either
 * adds a new Step at the point or swaps the image of the topmost step under it, each inside a
 * named transaction. FlowDesignerDependencies registers the flow designer's services, clipboard,
 * snapping providers and Step adapters with the dependency factory.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Metadata;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using System.Windows.Media.Animation;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Documents.Flows
{
    public partial class FlowDesignerControl : UserControl
    {
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(FlowDesignerControl));
        /// <summary>
        /// When set, this supplies the surface for each new control instead of a default
        /// FlowDesignSurface. It is read once, in the constructor.
        /// </summary>
        public static Func<FlowDesignSurface> DesignSurfaceFactory
        {
            get; set;
        }

        public FlowDesignerControl()
        {
			InitializeComponent();

			Surface = DesignSurfaceFactory == null ? new FlowDesignSurface() : DesignSurfaceFactory();
			SurfaceContainer.Children.Add(Surface);
			SurfaceContainer.SizeChanged += SurfaceContainerSizeChanged;

			// AllowDrop is kept false here and again during initialization, so SurfaceDrop runs
			// only if drop is enabled somewhere else.
			Surface.AllowDrop = false;
            Surface.Drop += SurfaceDrop;
            // Sets the first clip; later updates come from SizeChanged.
            UpdateClipping();

			Surface.Initialized += SurfaceInitialized;
		}

		public FlowDesignerServices Services
		{
			get { return Surface == null ? null : Surface.Services; }
		}

		public FlowDesignSurface Surface { get; set; }
		
		public FrameworkElement RenderOwner { get; set; }

        private Flow _flow;
        public Flow Flow { get { return _flow; } set { _flow = value; } }

        private FlowDesignerToolbox _toolbox;
        public FlowDesignerToolbox Toolbox { get { return _toolbox; } }

		private QuickActionsBox _quickActions;

		private void SurfaceInitialized(object sender, EventArgs e)
		{
			var surface = (FlowDesignSurface)sender;
			Surface.AllowDrop = false;

	        // Flow must already be set before the surface initializes; FlowDesigner.Configure sets
	        // it in its object initializer.
	        var flow = _flow;
	        // Inside a design tool, a placeholder flow with one 100x100 step at the origin stands
	        // in for the missing flow.
	        if (flow == null && DesignerProperties.IsInDesignTool)
	        {
	            flow = new Flow
	                {
	                    Items =
	                        {
	                            new Step
	                                {
	                                    X = 0,
	                                    Y = 0,
	                                    Width = 100,
                                        Height = 100
	                                }
	                        }
	                };
	        }

	        // With no flow, the surface, toolbox and services stay uninitialized, yet the zoom
	        // control is still attached.
	        if (flow != null)
	        {
	            surface.Initialize(flow, RenderOwner);
	            var flowDesignerServices = Surface.Container.GetExportedValue<FlowDesignerServices>();

                // LoadToolbox reads Services and Flow, so it runs after surface.Initialize.
                LoadToolbox();
                flowDesignerServices.Initialize(surface);
	        }

		    // Zoom is limited to the range 50 to 100.
		    this.ZoomControl.Surface = new FlowZoomPanDesignSurface(Surface) { ZoomMaximum = 100, ZoomMinimum = 50 };
        }

		private void LoadToolbox()
		{
			// These null checks make sure the toolbox and quick actions are added only once, even
			// if initialization repeats.
			if (_toolbox == null)
			{
			    _toolbox = Services.ContainerServices.GetExportedValue<FlowDesignerToolbox>();
			    _toolbox.Initialize(Surface, SurfaceContainer, SurfaceOverlay, Flow);
                
                Services.FlowToolboxWidth = 260;

                // Brings the toolbox's open state back in line with the user's profile whenever
                // this flow becomes the active document.
                Services.ActiveDocumentChanged += OnActiveDocumentchanged;

                ToolboxContainer.Children.Add(_toolbox);
            }

			if (_quickActions == null)
			{
				
				_quickActions = Surface.Container.GetExportedValue<QuickActionsBox>();
				
				_quickActions.Initialize(Services);
				// The quick actions box hides its zoom buttons; zooming goes through the
				// ZoomControl set during initialization.
				_quickActions.ZoomSliderVisible = false;
				_quickActions.ZoomFitVisible = false;
				_quickActions.ZoomNormalVisible = false;


				QuickActionsContainer.Children.Add(_quickActions);
			}
        }

        private void SurfaceDrop(object sender, DragEventArgs e)
        {
            // Stays true only when every DropImage call returns null, which happens for files
            // without an image extension.
            bool shouldNotify = true;
            // WPF hands a file drop over as the files' paths.
            var files = ((string[])e.Data.GetData(DataFormats.FileDrop)).Select(path => new FileInfo(path)).ToArray();

            var point = e.GetPosition(Surface);
            // The point is already in model coordinates, so DropImage is called with
            // absoluteLocation false.
            point = Services.LayerServices.InputToModelViewCanvasTransformation.Transform(new Point(point.X, point.Y));
            // Only a single-file drop may replace a step's image; a drop of several files always
            // creates new steps.
            bool substituteIfOnStep = files.Count() == 1;

            foreach (var file in files)
            {
                var docRef = DropImage(point, file, false, substituteIfOnStep);

                if (docRef != null)
                {
                    shouldNotify = false;
                }

                // Later files are offset by 10 on each axis: from (200,150) come (200,150),
                // (210,160), (220,170). Rejected files advance the point too.
                point = new Point(point.X + 10, point.Y + 10);
            }

            if (shouldNotify)
            {
                Surface.Services.NotificationServices.WarningPopup(SR.OnlyImagesFilesAllowed(string.Join(",",File.ImageExtensions)));
            }
        }

        private void OnActiveDocumentchanged(object sender, ActiveDocumentChangedEventArgs e)
        {
            if (e.OpenItem == null) return;

            var flow = e.OpenItem.Content as Flow;
            // Reacts only when the active document's content is this control's flow.
            if (flow != null && flow == _flow)
            {
                _toolbox.DocumentToolbox.UpdateToolboxOpened(Surface.Services.EnvironmentServices.UserRoot.Profile.FlowDesignerToolboxOpened);
            }
        }
		/// <summary>
		/// Will drop a new image or substitute an existing one if the location is over one.
		/// </summary>
		public DocRef DropImage(Point location, FileInfo droppedFile, bool absoluteLocation = false, bool substituteStepIfUnderPosition = true)
		{
			// The incoming point is relative to the root visual, and the surface's offset is
			// removed first. For example, with the surface at (300,80), a point at (350,100)
			// becomes (50,20), which is then turned into model coordinates.
			if (absoluteLocation)
			{
                var how = Surface.TransformToVisual(Application.Current.RootVisual);
			    var offset = how.Transform(new System.Windows.Point());

                // When both coordinates equal double.MinValue, the point becomes the surface's
                // top-left corner before the transform.
                if (location.X == double.MinValue && location.Y == double.MinValue)
				{
					location.X = 0;
					location.Y = 0;
				}
				else
				{
					location.X = location.X - offset.X;
					location.Y = location.Y - offset.Y;
				}

				location = this.Services.LayerServices.InputToModelViewCanvasTransformation.Transform(new System.Windows.Point(location.X, location.Y));
			}

		    // The extension check comes after the coordinate conversion but before anything is
		    // copied into the project.
		    if (!File.IsValidImageExtension(droppedFile.Name))
		    {
                return null;
            }

			// The image is added to the project before the code decides between a new step and a
			// replacement; the same docRef is used either way.
			var docRef = Services.EnvironmentServices.ImageServices.AddNewImageToImagesFolder(droppedFile,
			                                                                                  Services.EnvironmentServices
			                                                                                          .ActiveProject);

			Step stepUnderLocation = null;
			if (substituteStepIfUnderPosition)
			{
				stepUnderLocation = GetStepUnderLocation(location);
			}

			if (stepUnderLocation == null)
			{
				Services.ExecuteInsideTransaction("New step", () =>
					{
						// The new step's size comes from Step's design metadata. The int casts
						// truncate the coordinates, so 12.9 becomes 12.
						DesignMetadata metadata = MetadataReader.GetDesignMetadata(Step.DataTypeInstance);

						var step = new Step
							{
								X = (int) location.X,
								Y = (int) location.Y,
								Width = (int) metadata.Width,
								Height = (int) metadata.Height,
								ContentImage = docRef
							};

						Flow.Items.Add(step);
					});
			}
			else
			{
				Services.ExecuteInsideTransaction("Change step image", () =>
					{
						// The step's existing content is cleared before the new image is assigned.
						stepUnderLocation.ClearStepForImage();
						stepUnderLocation.ContentImage = docRef;
					});
			}

			return docRef;
		}

		private Step GetStepUnderLocation(Point location)
		{
			// The comparisons are strict, so a point lying exactly on a step's edge does not count
			// as inside it.
			var stepAtPoint = Flow.Items.OfType<Step>().Where(
				it => it.X < location.X && it.X + it.Width > location.X &&
				      it.Y < location.Y && it.Y + it.Height > location.Y).ToList();

			Step step;
			if (stepAtPoint.Count() > 1)
			{
				var visuals = stepAtPoint.Select(item => Services.ToVisual(item)).ToList();

				var panel = VisualTreeHelper.GetParent(visuals.First()) as Panel;
				// Without a Panel parent, the first matching step in Flow.Items order is chosen.
				if (panel == null)
					step = stepAtPoint.First();
				else
				{
					// Picks the highest ZIndex. Ties go to the visual that sits latest in the
					// first visual's parent panel's Children, the one drawn on top.
					var maxZOrder = visuals.Select(Canvas.GetZIndex).Max();
					var maxZImage = visuals.Where(v => Canvas.GetZIndex(v) == maxZOrder).OrderByDescending(panel.Children.IndexOf).First();
					// The "as" cast yields null if the model found for that visual is not a Step.
					step = Services.ModelViewServices.GetModelFor(maxZImage) as Step;					
				}
			}
			else
			{
				step = stepAtPoint.FirstOrDefault();
			}

			return step;
		}

        void SurfaceContainerSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClipping();
        }

        void UpdateClipping()
        {
            // Clips the surface to the container's current size, so the surface does not draw
            // outside it.
            ClipRectangle.Rect = new Rect(0, 0, SurfaceContainer.ActualWidth, SurfaceContainer.ActualHeight);
        }

    }

	public class FlowDesignerDependencies : CommonDependencies
	{
		public override void RegisterDependencies(Infragistics.Models.Data.Adapters.DependenciesFactory factory)
		{
			base.RegisterDependencies(factory);

			// The metadata and services are singletons; the abstract bindings below resolve to
			// these concrete types.
			factory.Bind<FlowDesignerMetadata>().AsSingleton();
			factory.Bind<Documents.Flows.Services.FlowDesignerServices>().AsSingleton();

			factory.Bind<DesignerServices>().To<Documents.Flows.Services.FlowDesignerServices>();
			factory.Bind<InteractiveOperationHelper>().To<Documents.Flows.Tasks.FlowInteractiveOperationHelper>();
			factory.Bind<IMetadataStore>().To<FlowDesignerMetadata>();
			// The clipboard is a singleton, and its flow copy processor is added when it is
			// created.
			factory.Bind<FlowClipboardServices>().InitWith(clipboard =>
				{
					clipboard.AddCopyProcessor(factory.Create<Documents.Flows.Services.FlowCopyPasteProcessor>());
				}).AsSingleton();
			factory.Bind<IClipboardServices>().To<FlowClipboardServices>();
			// The snap services get three alignment providers: side alignment, center alignment
			// and proportional dimension matching.
			factory.Bind<ISnapServices>().To<FlowSnapServices>().InitWith(services => 
				{
					services.Providers.Add(factory.Create<Documents.Flows.Services.Alignment.FlowSidesAlignment>());
					services.Providers.Add(factory.Create<CenterAlignment>());
					services.Providers.Add(factory.Create<Documents.Flows.Services.Alignment.ProportionalDimensionsMatch>());
				}).AsSingleton();

            factory.Bind<FlowDesignerToolbox>().To<FlowDesignerToolbox>();
            // The step's peers are registered on the designer's adapter registry (below), which the
            // adapter service's peer factory reads.
            factory.Bind<IControlDesignPeerFactory>().To<ControlDesignPeerFactory>().AsSingleton();

		    // These adaptations apply only when a DocumentDesignerDependencies instance for
		    // DocumentType.Flow is created.
		    factory.WhenCreating<DocumentDesignerDependencies>(deps => deps.DocumentType == DocumentType.Flow, 
            deps =>
			    {
					deps.Adapt<DataObject>().With<DesignMetadataBase<DataObject>>();
					deps.Adapt<Step>().With<Design.StepCellManager>();
					// Step gets both a cell manager and a design peer adapter.
					deps.Adapt<Step>().With<Prototypes.Controls.Design.Peers.StepDesignPeer>();
                });

			RegisterExternalDependencies(factory, DocumentType.Flow);
		}
	}
}

/*
 * Hosts a FlowDesignerControl inside the Border that the template names "Container", and exposes
 * that control's surface to the document host. Configure creates the control with the document's
 * current flow. Once the surface reports that it is initialized, Configure links undo/redo change
 * tracking to the document, configures the designer services and raises OnInitialized. The control
 * may be created before or after the template is applied, so both Configure and OnApplyTemplate
 * place it into the Border when the Border exists. Adding images and taking snapshots are handed
 * on to the control's drop logic and to its export services.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.UX.Logging;
using Rectangle = System.Windows.Shapes.Rectangle;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Flows
{
	[TemplatePart(Name = "Container", Type = typeof(Border))]
	public sealed class FlowDesigner : DocumentDesigner
	{
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(FlowDesigner));

		private Border _content;
		private FlowDesignerControl _designerControl;

		public FlowDesigner()
		{
			DefaultStyleKey = typeof(FlowDesigner);
		}

		public FlowDesignSurface Surface
		{
			get
			{
				if (_designerControl == null)
				{
					// ApplyTemplate only locates the Border and never creates the control, so
					// these getters stay null until Configure has run.
					ApplyTemplate();
				}

				return _designerControl == null ? null : _designerControl.Surface;
			}
		}

		public FlowDesignerControl FlowDesignerControl
		{
			get
			{
				if (_designerControl == null)
				{
					ApplyTemplate();
				}

				return _designerControl;
			}
		}

		public override bool IsInitalized
		{
			// False before Configure and also until the surface raises its initialization.
			get { return Surface != null && Surface.IsInitialized; }
		}

		public void Configure(FrameworkElement renderOwner)
		{
			// The control takes whatever flow the document holds right now, or null when there is
			// no document.
			_designerControl = new FlowDesignerControl { RenderOwner = renderOwner, Flow = Flow };

			_designerControl.Surface.WhenInitialized(
				(sender, args) =>
				{
					// These steps wait for surface initialization because the services come from
					// the surface. The cast throws if Document does not implement
					// IChangeCountTracker.
					_designerControl.Services.UndoRedoServices.ConfigureChangeTracker((IChangeCountTracker)Document);
					ConfigureDesignerServices(_designerControl.Services);
					OnInitialized(sender, args);
				});

			// Covers the case where the template was applied before Configure ran.
			if (_content != null)
				_content.Child = _designerControl;
		}

		public Flow Flow
		{
			get
			{
				var doc = Document;
				return doc == null ? null : Document.Content as Flow;
			}
		}

		public override void Run(bool fromStart)
		{
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			_content = GetTemplateChild("Container") as Border;
			// Covers the case where Configure ran before the template was applied.
			if (_content != null)
				_content.Child = _designerControl;
		}

		public override DocRef AddImage(double locationX, double locationY, string imagePath, bool multiples)
		{
		    if (FlowDesignerControl == null)
                return null;

		    var point = new Point { X = locationX, Y = locationY };

			_Log.Debug("AddImage on {0} {1} imagePath: {2}", locationX, locationY, imagePath);

		    // The point is passed as root-visual coordinates. An existing step is replaced only
		    // when a single image is added.
		    var d = FlowDesignerControl.DropImage(point, new System.IO.FileInfo(imagePath), true, !multiples);

		    return d;
		}

		public override void AddImageBackground(string imagePath)
		{
		}

		public override void TakeSnapshot(string defaultFolder, bool forceUseOfDefaultFolder, Action<string, byte[]> callback, bool includeAnnotations = true)
		{
			var services = _designerControl.Services;

			ExportServices exportService = services.ExportServices;

			OpenItem openItem = services.EnvironmentServices.ActiveDocument;

			if (openItem != null)
			{
                // When forced, the folder is used as given. Otherwise GetSnapshotDropFolder
                // chooses it from the active document.
                string snapshotDropFolder = forceUseOfDefaultFolder
                    ? defaultFolder
                    : GetSnapshotDropFolder(defaultFolder, services.EnvironmentServices, openItem);
			    // The callback receives Item2 first and Item1 second, or (null, null) on failure.
			    // It is never called when there is no active document.
			    exportService.ExportAsImage(services.EnvironmentServices.ActiveProject,
                                            snapshotDropFolder, openItem.ContentReference,
                                            result => { if (result.Succeeded) callback(result.Data.Item2, result.Data.Item1); else callback(null, null); },
                                            false, true);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (_designerControl != null)
			{
				// Only the surface is disposed here.
				_designerControl.Surface.Dispose();
			}
		}
	}
}

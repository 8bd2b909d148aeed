/*
 * A binding context for a single render pass that exposes the renderer, model, view model and
 * RenderedObject to bindings and to IRenderContext users. Child-added events are queued rather
 * than raised at once. The binding-group hooks count nested FrameworkElement conversions, and when
 * the outermost one finishes with an empty queue at its start, the queue is flushed through
 * DataRenderer.NotifyChildAdded. Begin and end of invoked actions are forwarded to the renderer's
 * ICustomRender, if any.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Infragistics.Models.Data;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Presentation
{
	public class DataRendererBindingContext : DataBindingContext, IRenderContext
	{
		private readonly DataRenderer _renderer;
		private readonly DataObject _model;
		private readonly ViewModel _viewModel;
		private readonly RenderedObject _renderedObject;
		/// <summary>
		/// Pairs of visual and model queued by NotifyChildAdded, delivered in order by
		/// FlushNotifications.
		/// </summary>
		private readonly List<NotificationEntry> _notifications;
		/// <summary>
		/// _depth counts FrameworkElement conversions whose bindings are not yet applied; _offset
		/// is the queue length when the outermost conversion began.
		/// </summary>
		private int _depth, _offset;

		#region NotificationEntry

		private struct NotificationEntry
		{
			private readonly object _visual;
			private readonly DataObject _model;

			public NotificationEntry(object visual, DataObject model)
			{
				_visual = visual;
				_model = model;
			}

			public object Visual { get { return _visual; } }
			public DataObject Model { get { return _model; } }
		}

		#endregion NotificationEntry

		#region Constructors

		internal DataRendererBindingContext(DataRenderer renderer, DataObject model, ViewModel viewModel, RenderedObject renderedObject, DataObject settings)
			: base(settings)
		{
			_renderer = renderer;
			_model = model;
			_viewModel = viewModel;
			_renderedObject = renderedObject;
			_notifications = new List<NotificationEntry>();
		}

		#endregion Constructors

		#region Public properties

		public bool IsDesignMode
		{
			get { return _renderer.IsDesignMode; }
		}

		public DataRenderer Renderer
		{
			get { return _renderer; }
		}

		public DataObject Model
		{
			get { return _model; }
		}

		public ViewModel ViewModel
		{
			get { return _viewModel; }
		}

		public RenderedObject RenderedObject
		{
			get { return _renderedObject; }
		}

		#endregion Public properties

		#region Interface implementation

		UIElement IRenderContext.Root
		{
			get { return _renderedObject.Representation; }
		}

		#endregion Interface implementation

		#region Public methods

		public void UpdateBindings(DataObject obj, string propertyName)
		{
			obj.UpdateDependencies(propertyName, true);
		}

		/// <summary>
		/// The mapping is recorded immediately so ToDataObject and ToUIElement work at once, while
		/// the event itself waits for a flush.
		/// </summary>
		public void NotifyChildAdded(object visual, DataObject obj)
		{
			_renderedObject.MapRenderedObject(visual, obj);

			_notifications.Add(new NotificationEntry(visual, obj));
		}

		public DataObject ToDataObject(UIElement element, bool throwIfNotFound = true)
		{
			return _renderedObject.ToDataObject(element, throwIfNotFound);
		}

		/// <summary>
		/// A virtualized object is unwrapped to its Target. An element is returned only if the
		/// first task has already completed; otherwise, or for a null object, the result is null.
		/// </summary>
		public UIElement ToUIElement(DataObject obj)
		{
			var virt = obj as IVirtualized;

			if (virt != null)
			{
				obj = virt.Target;
			}

			if (obj == null) { return null; }

			var task = _renderedObject.ToUIElement(obj).FirstOrDefault();

			return (task != null && task.IsCompleted) ? task.Result : null;
		}

		/// <summary>
		/// If no task is recorded for the object, FirstOrDefault yields null rather than a task.
		/// </summary>
		public System.Threading.Tasks.Task<UIElement> ToUIElementAsync(DataObject obj)
		{
			var virt = obj as IVirtualized;

			if (virt != null)
			{
				obj = virt.Target;
			}
			return _renderedObject.ToUIElement(obj).FirstOrDefault();
		}

		#endregion Public methods

		#region Internal methods

		internal int NotificationCount
		{
			get { return _notifications.Count; }
		}

		/// <summary>
		/// Uses the rendered object's owner and passes no view model or view-child lookup;
		/// attachImmediately becomes applyChildBindings.
		/// </summary>
		internal object RenderObject(object styleKey, DataObject obj, DataEvaluation evaluation, bool attachImmediately)
		{
			return _renderer.RenderObject(styleKey, obj, null, _renderedObject.Owner, null, this, evaluation, attachImmediately);
		}

		internal void ApplyChildBindings(object visual)
		{
			_renderer.ApplyChildBindings(visual);
		}

		/// <summary>
		/// Called when the <see cref="DataRenderer"/> has converted a <see cref="DataObject"/> to a <see cref="UIElement"/>.
		/// </summary>
		internal void ConvertedUiElement()
		{
			if (_depth == 0)
			{
				// The offset is captured only by the outermost conversion; nested ones leave it
				// alone.
				_offset = this.NotificationCount;
			}
			_depth++;
		}

		/// <summary>
		/// Called when the <see cref="DataRenderer"/> has finished bindings after converting a <see cref="DataObject"/> to a <see cref="UIElement"/>.
		/// </summary>
		internal void ConvertedUiElementBindingApplied()
		{
			_depth--;
			// For example, with an empty queue, A starts (offset 0, depth 1), B nests (depth 2), B
			// finishes (depth 1), and A finishes (depth 0), which flushes. Had 3 entries been
			// queued when A started, offset would be 3, and RenderInternal's final flush would
			// deliver them instead.
			if (_depth == 0 && _offset == 0)
			{
				FlushNotifications(0);
			}
		}

		internal void FlushNotifications(int offset)
		{
			if (_notifications.Count > 0)
			{
				// The length is captured up front so entries added by handlers during delivery are
				// not visited in this pass.
				var len = _notifications.Count;
				try
				{
					for (var i = offset; i < len; i++)
					{
						var notify = _notifications[i];
						var ic = notify.Visual as ItemsControl;
						if (ic != null)
						{
							// Forces layout so the ItemsControl has generated its item containers
							// before the child-added notification is raised.
							ic.UpdateLayout();
						}
						_renderer.NotifyChildAdded(notify.Visual, notify.Model, this);
					}
				}
				finally
				{
					// When handlers queued more entries, only the delivered range is removed and
					// the flush repeats from the start. For example, with 2 queued and 1 added
					// during delivery, the count is 3, not 2, so range 0–1 is removed and the
					// recursive call delivers the remaining one.
					if (offset == 0 && _notifications.Count == len)
					{
						_notifications.Clear();
					}
					else
					{
						_notifications.RemoveRange(offset, len - offset);

						if (_notifications.Count > 0)
						{
							this.FlushNotifications(0);
						}
					}
				}
			}
		}

		#endregion Internal methods

		#region Protected methods

		protected override void OnBindingGroupCreatedObject(object source, object newObject, DataEvaluation evaluation)
		{
			var fe = newObject as FrameworkElement;
			if (fe != null)
			{
				var dataObj = source as DataObject;
				if (dataObj != null)
				{
					// Counted under the same FrameworkElement and DataObject test used in
					// OnBindingGroupAppliedObject, so each increment is matched by a decrement.
					this.ConvertedUiElement();

					_renderedObject.Attach(fe, dataObj, evaluation);
				}
			}

			base.OnBindingGroupCreatedObject(source, newObject, evaluation);
		}

		protected override void OnBindingGroupBoundObject(object source, object newObject, DataEvaluation evaluation)
		{
			var fe = newObject as FrameworkElement;
			if (fe != null)
			{
				var dataObj = source as DataObject;
				if (dataObj != null)
				{
					_renderedObject.BindRenderData(fe, evaluation);
				}
			}
		}

		protected override void OnBindingGroupAppliedObject(object source, object newObject, DataEvaluation evaluation)
		{
			var fe = newObject as FrameworkElement;
			if (fe != null)
			{
				var dataObj = source as DataObject;
				if (dataObj != null)
				{
					this.ConvertedUiElementBindingApplied();
				}
			}

			base.OnBindingGroupAppliedObject(source, newObject, evaluation);
		}

		protected override void OnBeginInvokeAction()
		{
			var cr = _renderer.CustomRender;
			if (cr != null)
			{
				// The custom renderer is notified before the base class handles the action.
				cr.NotifyBeginInvokeAction(this);
			}
			base.OnBeginInvokeAction();
		}

		protected override void OnEndInvokeAction()
		{
			var cr = _renderer.CustomRender;
			if (cr != null)
			{
				// The custom renderer's end notification runs before the base class.
				cr.NotifyEndInvokeAction();
			}
			base.OnEndInvokeAction();
		}

		#endregion Protected methods
	}
}

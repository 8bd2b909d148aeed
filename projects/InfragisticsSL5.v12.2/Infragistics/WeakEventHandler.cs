using System;

namespace Infragistics
{
	/// <summary>
	/// Forwards an event of the source to the instance while holding the instance weakly, so the
	/// source does not keep the listener alive. Once the instance is collected the next event
	/// detaches the handler through the detach action.
	/// </summary>
	internal class WeakEventHandler<TInstance, TSource, TEventArgs>
		where TInstance : class
		where TSource : class
	{
		private readonly WeakReference _instance;
		private readonly Action<TInstance, object, TEventArgs> _onEvent;
		private Action<WeakEventHandler<TInstance, TSource, TEventArgs>, TSource> _detach;
		private TSource _eventSource;

		public WeakEventHandler(TInstance instance, TSource eventSource,
			Action<TInstance, object, TEventArgs> onEvent,
			Action<WeakEventHandler<TInstance, TSource, TEventArgs>, TSource> detach)
		{
			if (instance == null)
				throw new ArgumentNullException("instance");

			_instance = new WeakReference(instance);
			_eventSource = eventSource;
			_onEvent = onEvent;
			_detach = detach;
		}

		public TSource EventSource
		{
			get { return _eventSource; }
		}

		public void OnEvent(object sender, TEventArgs e)
		{
			TInstance instance = _instance.Target as TInstance;

			if (instance != null)
				_onEvent(instance, sender, e);
			else
				this.Detach();
		}

		public void Detach()
		{
			var detach = _detach;
			var source = _eventSource;

			_detach = null;
			_eventSource = null;

			if (detach != null && source != null)
				detach(this, source);
		}
	}
}

/*
 * Keeps, per screen part instance in a scene graph's view document, the navigation transitions
 * lifted from that instance's child graph into the outer graph, and raises TransitionAdded and
 * TransitionRemoved as they appear and disappear. Lists are built lazily on first request and
 * cached; invalidation rebuilds one list and reports only the differences found by
 * SceneTransition.Matches. Enabling seeds the cache for every screen part instance in the
 * document, and while bound and enabled, document attach and detach events add or remove an
 * instance's navigations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
	internal class ScreenPartInstanceNavigationTracker
	{
		private readonly SceneGraph _graph;
		/// <summary>
		/// Entries exist only for instances requested while enabled.
		/// </summary>
		private readonly Dictionary<ScreenPartInstance, List<SceneTransition>> _navigationsByScreenPartInstance;
		/// <summary>
		/// Kept apart from _enabled so subscriptions can be redone when Enabled changes.
		/// </summary>
		private Boolean _isBound;
		private Boolean _enabled;

		public ScreenPartInstanceNavigationTracker(SceneGraph graph)
		{
			_graph = graph;
			_navigationsByScreenPartInstance = new Dictionary<ScreenPartInstance, List<SceneTransition>>();
		}

		public Boolean Enabled 
		{
			get { return _enabled; }
			set 
			{
				if (value != _enabled)
				{
					_enabled = value;

					// Rebinding makes the subscriptions follow the new value, since Bind
					// subscribes only while enabled.
					if (_isBound)
					{
						Unbind();
						Bind();
					}

					// The cache is dropped on every change; enabling refills it and reports each
					// instance's navigations as added.
					_navigationsByScreenPartInstance.Clear();
					if (_enabled)
					{
						foreach (var instance in _graph.ViewDocument.GetObjects<ScreenPartInstance>())
						{
							AddScreenPartInstanceNavigations(instance);
						}
					}
				}
			}
		}

		/// <summary>
		/// _isBound is set even when disabled, so a later enable knows to rebind and subscribe.
		/// </summary>
		public void Bind()
		{
			if (!_isBound)
			{
				if (_enabled)
				{
					_graph.ViewDocument.DataObjectDetached += OnDataObjectDetached;
					_graph.ViewDocument.DataObjectAttached += OnDataObjectAttached;
				}

				_isBound = true;
			}
		}

		public void Unbind()
		{
			if (_isBound)
			{
				_graph.ViewDocument.DataObjectDetached -= OnDataObjectDetached;
				_graph.ViewDocument.DataObjectAttached -= OnDataObjectAttached;

				_isBound = false;
			}
		}

		public IEnumerable<SceneTransition> GetScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance)
		{
			if (!Enabled)
			{
				// Disabled trackers return an empty array and cache nothing.
				return new SceneTransition[0];
			}

			List<SceneTransition> navigations;

			if (!_navigationsByScreenPartInstance.TryGetValue(screenPartInstance, out navigations))
			{
				// ToList runs the lazy loader once so the cached list stays fixed.
				navigations = LoadScreenPartInstanceNavigations(screenPartInstance).ToList();
				_navigationsByScreenPartInstance.Add(screenPartInstance, navigations);
			}

			return navigations;
		}

		public void InvalidateScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance)
		{
			if (!Enabled)
			{
				return;
			}

			// The instance must already be cached, otherwise the indexer throws
			// KeyNotFoundException.
			var oldNavigations = _navigationsByScreenPartInstance[screenPartInstance];
			_navigationsByScreenPartInstance.Remove(screenPartInstance);
			var newNavigations = GetScreenPartInstanceNavigations(screenPartInstance).ToList();

			// Example: old {A, B} and new {B, C} raise added for C and removed for A; B raises
			// nothing.
			foreach (var newNavigation in newNavigations)
			{
				if (!oldNavigations.Any(t => t.Matches(newNavigation)))
				{
					NotifyTransitionAdded(newNavigation);
				}
			}

			foreach (var oldNavigation in oldNavigations)
			{
				if (!newNavigations.Any(t => t.Matches(oldNavigation)))
				{
					NotifyTransitionRemoved(oldNavigation);
				}
			}
		}

		private void AddScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance)
		{
			if (Enabled)
			{
				GetScreenPartInstanceNavigations(screenPartInstance).ForEach(NotifyTransitionAdded);
			}
		}

		private void RemoveScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance)
		{
			List<SceneTransition> navigations;
			// Only cached instances report removals; an instance never requested raises nothing.
			if (_navigationsByScreenPartInstance.TryGetValue(screenPartInstance, out navigations))
			{
				((IEnumerable<SceneTransition>)navigations).ForEach(NotifyTransitionRemoved);
			}
		}

        private IEnumerable<SceneTransition> LoadScreenPartInstanceNavigations(ScreenPartInstance screenPartInstance)
		{
			// An instance not owned by any key frame yields no navigations.
			var keyFrame = _graph.GetOwner(screenPartInstance, false);
			if (keyFrame != null)
			{
				var childGraph = _graph.GetChildGraph(screenPartInstance).WaitAndGet();
				if (childGraph != null)
				{
					var keyFrameInstance = _graph.GetKeyFrameInstance(keyFrame, true);
					
					// Only navigation-kind transitions of the child graph are lifted; any that
					// cannot be lifted are skipped.
					foreach (var screenPartTransition in childGraph.GetTransitions().Where(t => t.IsNavigation))
					{
						var result = SceneTransition.CreateScreenPartNavigation(_graph, screenPartInstance, keyFrameInstance.Scene, screenPartTransition);
						if (result != null)
						{
							yield return result;
						}
					}
				}
			}
		}

		private void OnDataObjectAttached(Object sender, Models.Data.DataObjectAttachedEventArgs e)
		{
			var screenPartInstance = e.Object as ScreenPartInstance;
			if (screenPartInstance != null)
			{
				AddScreenPartInstanceNavigations(screenPartInstance);
			}
		}

		private void OnDataObjectDetached(Object sender, Models.Data.DataObjectDetachedEventArgs e)
		{
			var screenPartInstance = e.Object as ScreenPartInstance;
			if (screenPartInstance != null)
			{
				RemoveScreenPartInstanceNavigations(screenPartInstance);
			}
		}

		private void NotifyTransitionAdded(SceneTransition transition)
		{
			if (TransitionAdded != null)
			{
				TransitionAdded(this, new SceneTransitionEventArgs(transition));
			}
		}

		private void NotifyTransitionRemoved(SceneTransition transition)
		{
			if (TransitionRemoved != null)
			{
				TransitionRemoved(this, new SceneTransitionEventArgs(transition));
			}
		}

		public event EventHandler<SceneTransitionEventArgs> TransitionAdded;
		public event EventHandler<SceneTransitionEventArgs> TransitionRemoved;
	}
}

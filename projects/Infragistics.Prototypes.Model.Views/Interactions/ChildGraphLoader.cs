/*
 * Builds and caches the scene graphs of screen part instances nested under a parent graph. Each
 * graph is cached per instance. For instances that reference a template document it is also cached
 * per reference, so instances sharing a reference share one graph. InvalidateChildGraph drops a
 * reference's graph and yields the instances that lost it.
 */
using Infragistics.Prototypes.Model.Views.Templates;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Model.Views.Interactions
{
    internal class ChildGraphLoader
    {
        public ChildGraphLoader(SceneGraph parentGraph, IViewContext viewContext)
        {
            _parentGraph = parentGraph;
            _viewContext = viewContext;
            _childGraphs = new Dictionary<ScreenPartInstance, SceneGraph>();
            _childGraphsByRef = new Dictionary<DocRef, SceneGraph>();
        }

        public Task<SceneGraph> GetChildGraph(ScreenPartInstance screenPartInstance)
        {
            SceneGraph childGraph;
            if (!_childGraphs.TryGetValue(screenPartInstance, out childGraph))
            {
                if (screenPartInstance.TemplateReference != null)
                {
                    if (!_childGraphsByRef.TryGetValue(screenPartInstance.TemplateReference, out childGraph))
                    {
                        // Loading blocks through WaitAndGet even though a Task is returned; a null
                        // graph is not cached, so the next call tries again.
                        childGraph = LoadChildGraph(screenPartInstance).WaitAndGet();
                        if (childGraph != null)
                            _childGraphsByRef.Add(screenPartInstance.TemplateReference, childGraph);
                    }
                }
                else
                {
                    childGraph = LoadChildGraph(screenPartInstance).WaitAndGet();
                }
                if (childGraph != null)
                    _childGraphs.Add(screenPartInstance, childGraph);
            }
            return TaskEx.CompletedTask(childGraph);
        }

        /// <summary>
        /// The body runs only while the result is enumerated, so callers must iterate it for
        /// entries to be removed. The instance list is snapshotted because entries are removed
        /// while yielding.
        /// </summary>
        public IEnumerable<ScreenPartInstance> InvalidateChildGraph(DocRef screenPartRef)
        {
            SceneGraph childGraph;
            if (_childGraphsByRef.TryGetValue(screenPartRef, out childGraph))
            {
                _childGraphsByRef.Remove(screenPartRef);
                foreach (var instance in _childGraphs.Where(e => e.Value == childGraph).Select(e => e.Key).ToList())
                {
                    _childGraphs.Remove(instance);
                    yield return instance;
                }
            }
        }

        private Task<SceneGraph> LoadChildGraph(ScreenPartInstance screenPart)
        {
            if (screenPart.TemplateReference != null && _viewContext != null)
            {
                return _viewContext.LoadFile(screenPart.TemplateReference).ContinueWith(r =>
                {
                    // A faulted, canceled or empty load gives a null graph rather than an
                    // exception.
                    if (r.IsCompleted && !r.IsFaulted && !r.IsCanceled && r.Result != null)
                    {
                        return new SceneGraph(((global::Infragistics.Prototypes.Model.Views.View) r.Result), _viewContext,
                            _parentGraph);

                    }
                    return null;
                });
            }
            // Without a reference or a view context, the graph is built from the inline Template,
            // or is null when there is none.
            return TaskEx.CompletedTask(screenPart.Template != null ? new SceneGraph(screenPart.Template, _viewContext, _parentGraph) : null);
        }

        private readonly SceneGraph _parentGraph;
        private readonly Dictionary<ScreenPartInstance, SceneGraph> _childGraphs;
        private readonly Dictionary<DocRef, SceneGraph> _childGraphsByRef;
        private readonly IViewContext _viewContext;
    }


}

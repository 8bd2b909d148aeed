/*
 * Turns an applied operation result into an editor operation by choosing an Execute factory from
 * the definition's operation type. If the mapper already caches an editor for that definition, the
 * cached one is refreshed and returned; otherwise the new editor is applied.
 */
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Operations;

namespace Infragistics.Prototypes.Model.Views.Interactions.Operations
{
    internal static class Factory
    {
        public static IEditorOperation CreateOperationFrom(IAppliedOperation result, IViewSceneMapper mapper)
        {
            var operation = result.Definition;
            IEditorOperation editor = null;

            // Types other than Set, Move, Resize, Add and Remove leave editor null, so null is
            // returned without touching the cache or applying anything.
            switch (operation.OperationType)
            {
                case OperationType.Set:
                    editor = SetOperation.Execute((AppliedSet)result, mapper);
                    break;
                case OperationType.Move:
                    editor = MoveOperation.Execute((AppliedMove)result, mapper);
                    break;
                case OperationType.Resize:
                    editor = ResizeOperation.Execute((AppliedResize)result, mapper);
                    break;
                case OperationType.Add:
                    editor = AddOperation.Execute((AppliedAdd)result, mapper);
                    break;
                case OperationType.Remove:
                    editor = RemoveOperation.Execute((AppliedRemove)result, mapper);
                    break;
            }


            if (editor != null)
            {
                // A cached editor takes the fresh editor's state and is returned in its place, so
                // the fresh one is never applied.
                IEditorOperation cached = mapper.GetCachedOperation(operation);
                if (cached != null)
                {
                    cached.Update(editor);

                    return cached;
                }

                // Only a new, uncached editor reaches this step and is applied to the definition.
                editor.Apply(result.Definition);
            }
            return editor;
        }
    }
}

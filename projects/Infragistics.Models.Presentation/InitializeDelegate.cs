using System;

namespace Infragistics.Models.Presentation
{
    /// <summary>
    /// Delegate that performs some initialization action against a particular visual and its equivalent model object against a particular context.
    /// </summary>
    /// <param name="source"></param>
    /// <param name="target"></param>
    /// <param name="context"></param>
    public delegate void InitializeDelegate(object source, object target, IRenderContext context);
}

namespace Infragistics.Reports.Instance
{
    /// <summary>
    /// What rendering an item gave: whether it succeeded, and the rendered object the surface is to keep and place.
    /// </summary>
    public class RenderResult
    {
        public static readonly RenderResult RenderFailed = new RenderResult(false, false, null);

        public static readonly RenderResult DoNotRender = new RenderResult(true, false, null);

        public RenderResult(bool isSuccessful, bool addToRendered, object objectToAdd)
        {
            this.IsSuccessful = isSuccessful;
            this.AddToRendered = addToRendered;
            this.ObjectToAdd = objectToAdd;
        }

        public bool IsSuccessful { get; private set; }

        public bool AddToRendered { get; private set; }

        public object ObjectToAdd { get; private set; }
    }

    /// <summary>
    /// An item of a processed report that a rendering surface can render.
    /// </summary>
    public interface IRenderableElement
    {
    }

    /// <summary>
    /// A rendering surface (a document of an export format): renders an item when a visitor enters and leaves it.
    /// </summary>
    public interface IRenderableElementRenderer
    {
        RenderResult BeginRender(IRenderableElement element);

        RenderResult EndRender(IRenderableElement element);
    }

    /// <summary>
    /// Renders one type of item on one type of surface.
    /// </summary>
    public interface IReportItemRenderer
    {
        RenderResult BeginRender(IRenderableElementRenderer document, IRenderableElement element);

        RenderResult EndRender(IRenderableElementRenderer document, IRenderableElement element);
    }
}

namespace Infragistics.Controls.Reports
{
    using System.Collections.Generic;
    using System.Windows.Controls;

    /// <summary>
    /// Hands out viewboxes placed under the viewer's hidden root viewbox, in which report items are laid out to be measured
    /// or drawn into bitmaps (for printing and export); released ones are kept for the next request.
    /// </summary>
    internal sealed class ViewboxFactory : IViewboxFactory
    {
        private readonly Stack<Viewbox> _released = new Stack<Viewbox>();
        private Viewbox _rootViewbox;

        public Viewbox RootViewbox
        {
            set { this._rootViewbox = value; }
        }

        public bool IsVisualReady { get; set; }

        public Viewbox GetChildViewbox()
        {
            var viewbox = this._released.Count > 0 ? this._released.Pop() : new Viewbox();
            var host = this._rootViewbox == null ? null : this._rootViewbox.Child as Panel;
            if (this._rootViewbox != null && host == null)
            {
                host = new Grid();
                this._rootViewbox.Child = host;
            }

            if (host != null && viewbox.Parent == null)
            {
                host.Children.Add(viewbox);
            }

            return viewbox;
        }

        public void ReleaseViewbox(Viewbox viewbox)
        {
            if (viewbox == null) return;
            viewbox.Child = null;
            var host = viewbox.Parent as Panel;
            if (host != null)
            {
                host.Children.Remove(viewbox);
            }

            this._released.Push(viewbox);
        }
    }
}

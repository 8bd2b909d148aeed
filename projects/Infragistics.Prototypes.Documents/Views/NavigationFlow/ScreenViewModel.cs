/*
 * Represents a screen file, optionally at a named scene, as a node in the navigation flow. It adds
 * visibility, clip and margin bounds and the real screen size to TargetViewModel's position and
 * thumbnail logic. Clone builds a copy with the same screen and scene and passes it to
 * CopyPropertiesTo, which subclasses also call, so shared state is copied in one place.
 * LoadThumbnail, reached lazily through the inherited Thumbnail getter, asks the shell services to
 * render the screen's content at the screen's aspect ratio.
 */
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public class ScreenViewModel : TargetViewModel
    {
        private bool _isVisible;
        private Rect _clipBounds;
        private Thickness _marginBounds;

        public ScreenViewModel(File screen, string scene = null)
        {
            Screen = screen;
            Scene = scene;

            // New screens start visible.
            _isVisible = true;
        }

        public IShellServices Services { get; set; }

        public File Screen { get; set; }
        public string Scene { get; set; }
        public string ViewId { get; set; }
        public Size RealScreenSize { get; set; }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetValue(ref _isVisible, value, "IsVisible"); }
        }

        public Rect ClipBounds
        {
            get { return _clipBounds; }
            set { SetValue(ref _clipBounds, value, "ClipBounds"); }
        }

        public Thickness MarginBounds
        {
            get { return _marginBounds; }
            set { SetValue(ref _marginBounds, value, "MarginBounds"); }
        }

        public Rect GetBounds()
        {
            return new Rect(X, Y, Width, Height);
        }

        public override void Dispose()
        {
            base.Dispose();
            Screen = null;
            Services = null;
        }

        internal virtual ScreenViewModel Clone()
        {
            var clone = new ScreenViewModel(Screen, Scene);
            CopyPropertiesTo(clone);
            return clone;
        }

        /// <summary>
        /// Width and Height go through the scaled getters into the clone's unscaled fields. For
        /// example, a stored width of 100 at scale 0.5 becomes 50 in the clone, whose scale is 1.
        /// </summary>
        protected void CopyPropertiesTo(ScreenViewModel clone)
        {
            clone.Flow = Flow;
            clone.Services = Services;
            clone.ViewId = ViewId;
            clone.Scene = Scene;
            clone.Width = Width;
            clone.Height = Height;
            clone.Label = Label;
            clone.RealScreenSize = RealScreenSize;
            clone.IsSelectable = IsSelectable;

            // Each connector's Clone result goes into the clone's own list, so the two nodes do
            // not share a Connectors list.
            Connectors.ForEach(c => clone.Connectors.Add(c.Clone()));
        }

        protected override ImageSource LoadThumbnail()
        {
            if (Services != null && Screen != null)
            {
                // While the screen is open, the rendered thumbnail is not written to the disk
                // cache.
                bool isOpen = Services.EnvironmentServices.IsOpen(Screen);
                // A 1024 by 768 screen gives a ratio of about 1.333. An unset RealScreenSize is 0
                // by 0, which gives NaN.
                double ratio = RealScreenSize.Width / RealScreenSize.Height;

                ImageSource newThumbnail;

                newThumbnail = Services.GetThumbnail(Screen.Content, new ViewThumbnailRenderOptions(Scene, null, ThumbnailSize.Normal, ImageFormat.Png)
                {
                    Ratio = ratio,
                    UseOldThumbnailIfAvailable = true,
                    UpdateDiskCache = !isOpen
                });

                return newThumbnail;
            }

            // Returns null when services or screen are missing, as they are after Dispose clears
            // both.
            return null;
        }
    }
}

/*
 * Represents one screen file, with an optional scene, as a node in the navigation flow and
 * supplies its thumbnail. LoadThumbnail asks the shell services for a 260×195 PNG of the screen
 * content. Before that, CalculateClipAndMargin uses RealScreenSize to work out a clip rectangle
 * and a negative margin that centre the screen's aspect ratio inside that fixed box. Clone builds
 * a detached copy for reuse with its own copies of the connectors, and Dispose drops the screen
 * and services references.
 */
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using QuikGraph;
using QuikGraph.Algorithms;
using QuikGraph.Algorithms.Search;
using QuikGraph.Algorithms.Services;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.NavigationFlow
{
    public class ScreenViewModel : TargetViewModel
    {
        private bool _isVisible;
        private Rect _clipBounds;
        private Thickness _marginBounds;

        /// <summary>
        /// New instances start visible. Services and RealScreenSize must be set separately before a
        /// thumbnail can be loaded or sized.
        /// </summary>
        public ScreenViewModel(File screen, string scene = null)
        {
            this.Screen = screen;
            this.Scene = scene;
            this._isVisible = true;
        }

        public IShellServices Services { get; set; }
        public File Screen { get; set; }
        public string Scene { get; set; }
        public string ViewId { get; set; }
        public Size RealScreenSize { get; set; }

        public bool IsVisible
        {
            get { return this._isVisible; }
            set { this.SetValue(ref this._isVisible, value, "IsVisible"); }
        }

        public Rect ClipBounds
        {
            get { return this._clipBounds; }
            set { this.SetValue(ref this._clipBounds, value, "ClipBounds"); }
        }

        public Thickness MarginBounds
        {
            get { return this._marginBounds; }
            set { this.SetValue(ref this._marginBounds, value, "MarginBounds"); }
        }

        public Rect GetBounds()
        {
            return new Rect(this.X, this.Y, this.Width, this.Height);
        }

        public override void Dispose()
        {
            base.Dispose();
            this.Screen = null;
            this.Services = null;
        }

        internal ScreenViewModel Clone()
        {
            // The copy keeps Width and Height but not X and Y. Each connector is cloned, so edits
            // to the copy's connectors leave this instance's connectors unchanged.
            var result = new ScreenViewModel(this.Screen, this.Scene) { Flow = this.Flow, Services = Services, ViewId = ViewId, Scene = Scene, Width = Width, Height = Height, Label = Label, RealScreenSize = RealScreenSize };
            this.Connectors.ForEach(c =>
            {
                result.Connectors.Add(c.Clone());
            });
            return result;
        }

        protected override ImageSource LoadThumbnail()
        {
            // Returns null after Dispose or before Services is assigned. The clip and margin are
            // recomputed on every load so they match the current RealScreenSize.
            if (this.Services != null && this.Screen != null)
            {
                this.CalculateClipAndMargin();
                var options = new ViewThumbnailRenderOptions(this.Scene, null, 260, 195, ImageFormat.Png)
                {
                    UseOldThumbnailIfAvailable = true
                };

                return this.Services.GetThumbnail(this.Screen.Content, options);
            }
            return null;
        }

        private void CalculateClipAndMargin()
        {
            // With a landscape 1280×720 screen the height is (int)146.25 = 146, so the top offset
            // is (195 − 146) / 2 = 24 in integer division. A portrait 768×1024 screen gives a
            // width of 146 and a side offset of 57. A square screen (ratio exactly 1) takes the
            // else branch.
            double appScreenRatio = RealScreenSize.Width / RealScreenSize.Height;
            int thumbnailHeight;
            int thumbnailWidth;
            if (appScreenRatio > 1)
            {
                thumbnailWidth = 260;
                thumbnailHeight = (int)(RealScreenSize.Height * 260 / RealScreenSize.Width);

                MarginBounds = new Thickness(0, -((195 - thumbnailHeight) / 2), 0, 0);
                ClipBounds = new Rect(0, ((195 - thumbnailHeight) / 2), thumbnailWidth, thumbnailHeight);
            }
            else
            {
                thumbnailHeight = 195;
                thumbnailWidth = (int)(RealScreenSize.Width * 195 / RealScreenSize.Height);

                MarginBounds = new Thickness(-((260 - thumbnailWidth) / 2), 0, 0, 0);
                ClipBounds = new Rect(((260 - thumbnailWidth) / 2), 0, thumbnailWidth, thumbnailHeight);
            }
        }
    }
}

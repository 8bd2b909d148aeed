/*
 * Fills its own length along RepeatOrientation with copies of a source Image, each drawn at
 * natural size. Setting Image makes the source the first item and hooks ImageSizeChanged to the
 * source's size changes, while the constructor hooks it to the control's own. That handler works
 * out how many copies cover ActualWidth or ActualHeight, then removes or adds Image items to
 * match.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Represents a repeated <see cref="Image"/> pattern.
    /// </summary>
    public class RepeatingImage : ItemsControl
    {
        /// <summary>
        /// Identifies the <c>Image</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register("Image", typeof(Image), typeof(RepeatingImage), null);

        /// <summary>
        /// Identifies the <c>RepeatOrientation</c> dependency property.
        /// </summary>
        public static readonly DependencyProperty RepeatOrientationProperty =
            DependencyProperty.Register("RepeatOrientation", typeof(Orientation), typeof(RepeatingImage), null);

        /// <summary>
        /// Initializes a new <see cref="RepeatingImage"/> instance.
        /// </summary>
        public RepeatingImage()
        {
            // Resizing the control recounts how many copies are needed.
            SizeChanged += ImageSizeChanged;
        }

        /// <summary>
        /// Gets or sets the source image.
        /// </summary>
        public Image Image
        {
            get { return (Image)GetValue(ImageProperty); }
            
            set
            {
                SetValue(ImageProperty, value);

                // Stretch.None keeps the image at its natural size, so its ActualWidth or
                // ActualHeight is the step between copies.
                Image.Stretch = Stretch.None;
                // The source's own size change starts the first count, since its size stays 0
                // until it has loaded.
                Image.SizeChanged += ImageSizeChanged;

                Items.Add(Image);
            }
        }

        /// <summary>
        /// Gets or sets the repeat orientation.
        /// </summary>
        public Orientation RepeatOrientation
        {
            get { return (Orientation)GetValue(RepeatOrientationProperty); }
            set { SetValue(RepeatOrientationProperty, value); }
        }

        #region Event Handlers

        private void ImageSizeChanged(object sender, SizeChangedEventArgs e)
        {
            int numberOfContainers = 0;

            // Nothing can be repeated until the source image is set.
            if (Image == null)
            {
                return;
            }

            if (RepeatOrientation == Orientation.Horizontal)
            {
                // The tile size comes from the first item, falling back to the source Image when
                // Items is empty; a size of 0 stops the count.
                var width = Items.Count == 0 ? Image.ActualWidth : ((Image)Items[0]).ActualWidth;
                if (width == 0)
                {
                    return;
                }

                // One more than the number of whole tiles that fit, so the last partial tile is
                // covered: a control 250 wide with tiles 100 wide gives 2 + 1 = 3 images.
                numberOfContainers = (int)(ActualWidth / width) + 1;
            }
            else
            {
                var height = Items.Count == 0 ? Image.ActualHeight : ((Image)Items[0]).ActualHeight;
                if (height == 0)
                {
                    return;
                }

                numberOfContainers = (int)(ActualHeight / height) + 1;
            }

            while (Items.Count > numberOfContainers)
            {
                // Extra items are removed from the front, so the source Image added by the setter
                // is the first to go when the control shrinks.
                Items.RemoveAt(0);
            }

            while (Items.Count < numberOfContainers)
            {
                // New copies share the source's Source and keep natural size like the original.
                Items.Add(new Image
                    {
                        Source = Image.Source,
                        Stretch = Stretch.None
                    });
            }
        }

        #endregion
    }
}

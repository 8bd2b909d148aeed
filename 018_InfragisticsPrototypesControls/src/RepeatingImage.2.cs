/*
 * Tiles one image along a row or column by keeping enough copies of it in Items to cover the
 * control. The Image setter stores the image, turns off stretching and adds it as the first item.
 * A size change of the control or of that image reruns ImageSizeChanged, which works out the
 * needed count from the first item's size and then adds or removes copies.
 */
using System;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.Controls
{
    public class RepeatingImage : ItemsControl
    {
        #region Dependency Properties

        public static readonly DependencyProperty ImageProperty = DependencyProperty.Register(
            "Image", typeof(Image), typeof(RepeatingImage), null);

        /// <summary>
        /// Registered without metadata, so the default is the enum's zero value, Horizontal.
        /// </summary>
        public static readonly DependencyProperty RepeatOrientationProperty = DependencyProperty.Register(
            "RepeatOrientation", typeof(Orientation), typeof(RepeatingImage), null);

        #endregion

        #region CTor

        public RepeatingImage()
        {
            SizeChanged += ImageSizeChanged;
        }

        #endregion

        #region Properties

        public Image Image
        {
            get { return (Image)GetValue(ImageProperty); }
            set
            {
                SetValue(ImageProperty, value);
                // With Stretch set to None, the image keeps its natural size, so the tile size
                // comes from the image itself.
                Image.Stretch = Stretch.None;
                Image.SizeChanged += ImageSizeChanged;
                Items.Add(Image);
            }
        }

        public Orientation RepeatOrientation
        {
            get { return (Orientation)GetValue(RepeatOrientationProperty); }
            set { SetValue(RepeatOrientationProperty, value); }
        }

        /// <summary>
        /// The count is the number of whole tiles that fit plus one, covering a partial tile at the
        /// end: a control 250 wide with tiles 100 wide gives 2 + 1 = 3 images. A tile size of zero,
        /// as before the first layout, returns without changing the items.
        /// </summary>
        private void ImageSizeChanged(object sender, SizeChangedEventArgs e)
        {
            int count = 0;
            // Nothing can be repeated until the source image is set.
            if (Image == null)
            {
                return;
            }
            if (RepeatOrientation == Orientation.Horizontal)
            {
                var width = Items.Count == 0 ? Image.ActualWidth : ((FrameworkElement)Items[0]).ActualWidth;
                if (width == 0)
                {
                    return;
                }
                count = (int)(ActualWidth / width) + 1;
            }
            else
            {
                var height = Items.Count == 0 ? Image.ActualHeight : ((FrameworkElement)Items[0]).ActualHeight;
                if (height == 0)
                {
                    return;
                }
                count = (int)(ActualHeight / height) + 1;
            }

            // Surplus items come off the front. Missing ones are appended as unstretched copies
            // that share the source image.
            while (Items.Count > count)
            {
                Items.RemoveAt(0);
            }
            while (Items.Count < count)
            {
                Items.Add(new Image()
                {
                    Source = Image.Source,
                    Stretch = Stretch.None,
                });
            }
        }

        #endregion
    }
}

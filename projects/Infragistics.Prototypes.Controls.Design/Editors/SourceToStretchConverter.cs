/*
 * Chooses a Stretch mode for a bitmap from its pixel size, alongside simple row and image records
 * that carry a bitmap with its name, path and modification time.
 */
namespace Infragistics.Prototypes.Controls.Design.Editors
{
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using System;
    using System.Globalization;
    using Infragistics.Prototypes.Model.Primitives;

    public class SourceToStretchConverter : IValueConverter
    {
        public int MaxWidth { get; set; }
        public int MaxHeight { get; set; }

        /// <summary>
        /// Small images are shown at native size and everything else is scaled. With MaxWidth 100
        /// and MaxHeight 100, an 80x60 bitmap gives None, while 80x100 gives Uniform because both
        /// comparisons are strict. With the limits left at 0, every bitmap gets Uniform. The value
        /// must be a BitmapImage, or the cast throws.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Stretch stretch = Stretch.Uniform;

            if (value == null)
            {
                return stretch;
            }

            var bi = (BitmapImage)value;
            if ((bi.PixelWidth < MaxWidth) && (bi.PixelHeight < MaxHeight))
            {
                stretch = Stretch.None;
            }
            return stretch;
        }

        /// <summary>
        /// One-way only; converting back is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    
      public class ImageRow
    {
        public ImageInfo[] Images
        {
            get;
            set;
        }
    }

    public class ImageInfo : Infragistics.Prototypes.Extensions.ViewModelBase
    {
        private BitmapImage _source;
        public BitmapImage Source
        {
            get
            {
                return _source;
            }
            set
            {
                // Assigned through the base class's SetValue helper, unlike the plain
                // auto-properties below.
                this.SetValue<BitmapImage>(ref _source, value); 
            }
        }
        public string Name
        {
            get;
            set;
        }
        
        public string ImagePath
        {
            get;
            set;
        }
        
        public DateTime LastModified
        {
            get;
            set;
        }
    }
}

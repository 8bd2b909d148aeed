/*
 * An entity icon: a centred Grid that holds one Image and a plain IsFolder flag. The attached
 * IsFolder property lets a binding drive that flag; its change callback copies the new value
 * across and requests a new measure pass.
 */
using System.Windows.Controls;
using System.Windows;
using System.Runtime.CompilerServices;

namespace CALTADEX.Storage
{
    public class EntityImage : Grid
    {
        public bool IsFolder { get { return _IsFolder; } set { _IsFolder = value; } }
        private bool _IsFolder = false;
        /// <summary>
        /// Created in the constructor with no source set.
        /// </summary>
        private Image Image;

        public EntityImage()
        {
            this.VerticalAlignment = System.Windows.VerticalAlignment.Center;
            this.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
            Image = new Image();
            this.Children.Add(Image);
            IsFolder = false;
        }
    }

    public static class IsFolder
    {
        public static readonly DependencyProperty PropIsFolder = DependencyProperty.RegisterAttached
        (
            "IsFolder",
            typeof(bool),
            typeof(EntityImage),
            new PropertyMetadata(false, (d, e) => { ((EntityImage)d).IsFolder = (bool)e.NewValue; ((FrameworkElement)d).InvalidateMeasure(); })
        );
        public static void Set(EntityImage element, bool value)
        {
            element.SetValue(PropIsFolder, value);
        }
        public static bool Get(EntityImage element)
        {
            return (bool)element.GetValue(PropIsFolder);
        }
    }
}

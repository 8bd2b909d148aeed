using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Control to display when a the specified content control is undefined
    /// </summary>
    public class UndefinedControl : Control
    {
        #region Static Fields

        /// <summary>
        /// DescriptionText dependency property definition
        /// </summary>
        public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register("DescriptionText", typeof(String), typeof(UndefinedControl), null);

        /// <summary>
        /// ImageSource dependency property definition
        /// </summary>
        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(UndefinedControl), null);

        #endregion

        #region Instance Properties

        /// <summary>
        /// Property of the text that appears below the Undefined Image
        /// </summary>
        public String DescriptionText
        {
            // Null until the template or a binding sets it; no default is registered.
            get { return (String)GetValue(DescriptionTextProperty); }
            set { SetValue(DescriptionTextProperty, value); }
        }

        /// <summary>
        /// The icon for the current control
        /// </summary>
        public ImageSource ImageSource
        {
            // Null by default, since the property is registered without metadata.
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        #endregion
    }
}

/*
 * Code-behind for a user control whose layout comes from its XAML; it adds one bindable flag,
 * IsThumbnailVisible, which defaults to false.
 */
using System.Windows;
using System.Windows.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public partial class TargetInfoBox : UserControl
    {
        public TargetInfoBox()
        {
            InitializeComponent();
        }

        #region Dependenct Properties

        /// <summary>
        /// Registered with no change callback, so the class itself does nothing with the value.
        /// </summary>
        public static readonly DependencyProperty IsThumbnailVisibleProperty = DependencyProperty.Register(
            "IsThumbnailVisible", typeof(bool), typeof(TargetInfoBox), new PropertyMetadata(false));

        public bool IsThumbnailVisible
        {
            get
            {
                return (bool)GetValue(IsThumbnailVisibleProperty);
            }
            set
            {
                SetValue(IsThumbnailVisibleProperty, value);
            }
        }

        #endregion  // Dependency Properties
    }
}

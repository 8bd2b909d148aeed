/*
 * Hosts a toolbox in a templated control with an expand/collapse toggle. Template parts are looked
 * up by name when the template is applied. The toggle's Checked and Unchecked events play the open
 * or close storyboard and report the new state through SetToolboxOpen. UpdateToolboxOpened sets
 * the visuals directly, without animation.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Toolbars
{
    /// <summary>
    /// A control used to host one of the numerous toolbox implementations available for use with the
    /// SilverlightDesigner. The control provides expand/collapse UI and a ViewToolbox button for 
    /// ease of adding toolbox UI to the designer chrome user-experience.
    /// </summary>
    public class DocumentToolbox : ContentControl
    {
        /// <summary>
        /// Optional callback given true on open and false on close; when null, the toggle only
        /// animates.
        /// </summary>
        public Action<bool> SetToolboxOpen { get; set; } 

        /// <summary>
        /// Width given to the expand/collapse area when open; when closed it is 0.
        /// </summary>
        public const int OpenedToolboxWidth = 260;

        private ContentControl _collapse;
        private ContentControl _expand;
        private System.Windows.Controls.Primitives.ToggleButton _viewToolbox;
        private Storyboard _openToolbox;
        private Storyboard _closeToolbox;
        private FrameworkElement _layoutRoot;
        private Border _expandCollapseToolboxArea;

        /// <summary>
        /// Any part missing from the template stays null; the toggle handlers are hooked only when
        /// the toggle exists.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _collapse = GetTemplateChild("CollapseIcon") as ContentControl;
            _expand = GetTemplateChild("ExpandIcon") as ContentControl;
            _viewToolbox = GetTemplateChild("ViewToolbox") as System.Windows.Controls.Primitives.ToggleButton;
            _layoutRoot = GetTemplateChild("LayoutRoot") as FrameworkElement;
            _expandCollapseToolboxArea = GetTemplateChild("ExpandCollapseToolboxArea") as Border;
            if (_viewToolbox != null)
            {
                _viewToolbox.Checked += ViewToolboxChecked;
                _viewToolbox.Unchecked += ViewToolboxUnchecked;
            }
            _openToolbox = GetTemplateChild("OpenToolbox") as Storyboard;
            _closeToolbox = GetTemplateChild("CloseToolbox") as Storyboard;
        }

        /// <summary>
        /// Applies the template first if it has not been applied, so this can run before the
        /// control is shown. Only LayoutRoot is null-checked, so the other parts must exist once it
        /// does. Changing IsChecked raises Checked or Unchecked, so this also starts the storyboard
        /// and calls SetToolboxOpen.
        /// </summary>
        public void UpdateToolboxOpened(bool isOpened)
        {
            if (_layoutRoot == null)
            {
                ApplyTemplate();
            }
            if (_layoutRoot != null)
            {
                _expand.Visibility = isOpened ? Visibility.Collapsed : Visibility.Visible;
                _collapse.Visibility = !isOpened ? Visibility.Collapsed : Visibility.Visible;
                _viewToolbox.IsChecked = isOpened;
                _expandCollapseToolboxArea.Width = isOpened ? OpenedToolboxWidth : 0;
            }
        }

        private void ViewToolboxChecked(object sender, System.EventArgs args)
        {
            _openToolbox.Begin();
            if (SetToolboxOpen != null)
            {
                SetToolboxOpen(true);
            }
            
        }
        private void ViewToolboxUnchecked(object sender, System.EventArgs args)
        {
            _closeToolbox.Begin();
            if (SetToolboxOpen != null)
            {
                SetToolboxOpen(false);
            }
            
        }
    }
}

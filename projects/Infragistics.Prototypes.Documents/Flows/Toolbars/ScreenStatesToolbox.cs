/*
 * Defines the data and item control for a toolbox of screen states. The view model holds
 * categories, and each category holds items. Each item carries a name, a thumbnail factory and a
 * size, plus the view reference and scene id it stands for. StateToolboxItemControl turns mouse
 * events into pressed and mouse-over flags and maps them to visual states. When a drag starts, it
 * builds a preview from the bound item's image once, reuses it afterwards, and wraps it in a new
 * DragControl on each call.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Documents.Flows.Services;
using Infragistics.Prototypes.Documents.ToolBars;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Toolbars
{
    /// <summary>
    /// View model of ScreenStatesToolbox
    /// </summary>
    public class ScreenStatesToolboxViewModel
    {
        public ObservableCollection<ScreenStatesToolboxCategory> ItemCategories { get; set; }

        public ScreenStatesToolboxViewModel()
        {
        }
    }

    /// <summary>
    /// A category in the ScreenStatesToolbox.
    /// </summary>
    public class ScreenStatesToolboxCategory
    {
        public String CategoryName
        {
            get;
            set;
        }

        public ObservableCollection<ScreenStateToolboxItem> CategoryItems
        {
            get;
            set;
        }

        public ScreenStatesToolboxCategory()
        {
        }
    }

    public class ScreenStateToolboxItem : ToolboxItem
    {
        /// <summary>
        /// The name, thumbnail, width and height go to the ToolboxItem base, and only the view
        /// reference and scene id are kept here.
        /// </summary>
        public ScreenStateToolboxItem(String name, DocRef viewId, String sceneId, Func<ImageSource> thumbnail, int width, int height)
            : base(name, thumbnail, width, height)
        {
            this.ViewId = viewId;
            this.SceneId = sceneId;
        }

        public DocRef ViewId { get; private set; }
        public String SceneId { get; private set; }
    }

    [TemplateVisualStateAttribute(Name = "Normal", GroupName = "CommonStates")]
    [TemplateVisualStateAttribute(Name = "MouseOver", GroupName = "CommonStates")]
    [TemplateVisualStateAttribute(Name = "Pressed", GroupName = "CommonStates")]
    public class StateToolboxItemControl : ToolboxItemControl
    {
        /// <summary>
        /// Both flags are read by GoToState, where pressed takes precedence over mouse over.
        /// </summary>
        private bool _isPressed;
        private bool _isMouseOver;
        private Control _dragControl;

        public StateToolboxItemControl()
        {
            this.MouseEnter += OnMouseEnter;
            this.MouseLeave += OnMouseLeave;
            this.MouseLeftButtonDown += OnMouseLeftButtonDown;
            this.MouseLeftButtonUp += OnMouseLeftButtonUp;
        }

        public override IDragControl GetDragControl(DesignerServices services)
        {
            // The preview is built on the first call from DataContext, which must be a ToolboxItem
            // or the cast throws. Later calls reuse it even if DataContext has changed.
            if (_dragControl == null)
            {
                var item = (ToolboxItem)this.DataContext;
                // The preview image has a fixed size of 140 by 100, whatever the item's own width
                // and height are.
                var image = new Image
                {
                    Source = item.ImageSource,
                    Width = 140,
                    Height = 100,
                };
                _dragControl = new ContentControl
                {
                    Style = this.ToolboxItemSurfaceDropControlStyle,
                    Content = image,
                };
            }
            // Each call wraps the same cached control in a new DragControl. Disposing the wrapper
            // clears only the wrapper's reference, so the cached preview stays for the next drag.
            return new DragControl(_dragControl);
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _isPressed = false;
            GoToState(true);
        }

        private void OnMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _isPressed = true;
            GoToState(true);
        }

        private void OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _isMouseOver = false;
            GoToState(true);
        }

        private void OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            _isMouseOver = true;
            GoToState(true);
        }

        /// <summary>
        /// States are chosen in priority order: Pressed, then MouseOver, then Normal. For example,
        /// leaving the control while the button is held sets the mouse-over flag to false, but
        /// Pressed stays until the button is released.
        /// </summary>
        private void GoToState(bool useTransitions)
        {
            if (_isPressed)
            {
                VisualStateManager.GoToState(this, "Pressed", useTransitions);
                return;
            }
            if (_isMouseOver)
            {
                VisualStateManager.GoToState(this, "MouseOver", useTransitions);
                return;
            }

            VisualStateManager.GoToState(this, "Normal", useTransitions);
        }

        private class DragControl : IDragControl
        {
            public DragControl(Control control)
            {
                this.Control = control;
            }

            public Control Control
            {
                get;
                private set;
            }

            public Size Size
            {
                get;
                private set;
            }

            public FrameworkElement ModelVisual
            {
                get { return null; }
            }

            public void Dispose()
            {
                this.Control = null;
            }
        }
    }
}

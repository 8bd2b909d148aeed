/*
 * Adorner used while a new control is drawn out with the mouse. It registers itself as an
 * interactive operation, raises OperationBegan when configured and OperationEnded when
 * deactivated. In between, SetPosition sizes a container rectangle and shows its width and height
 * in unzoomed units. ShowQuickAdd then places a quick-add search box relative to that rectangle
 * and focuses it, and Dispose hides the box again. The remaining adorner members are no-ops or
 * fixed values.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Documents.Views.ToolBars;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class InteractiveCreationAdorner : IAdorner, IReportableElement, IInteractiveOperation
    {
        private readonly ViewDesignerServices _services;

        /// <summary>
        /// Set only by Configure, so it and the model are null until the first Configure call.
        /// </summary>
        private FrameworkElement _modelVisual;
        private DataObject _model;

        public InteractiveCreationAdorner(ViewDesignerServices services)
        {
            InitializeComponent();

            Tasks = new List<Task>();
            // Left clicks on the quick-add box are marked handled so they do not reach handlers on
            // elements further up the tree.
            QuickAddTextBox.MouseLeftButtonDown += (s, e) => e.Handled = true;

            // Registration happens in the constructor, so the operations service knows this
            // adorner before any Configure call.
            services.InteractiveOperationsServices.Register(this);
            _services = services;
        }

        public FrameworkElement Visual
        {
            get { return this; }
        }

        public IList<Task> Tasks { get; private set; }

        public DataObject AdornedModel
        {
            get { return _model; }
        }

        public FrameworkElement AdornedVisual
        {
            get { return _modelVisual; }
        }

        public int ZIndex
        {
            get { return 0; }
        }

        /// <summary>
        /// Only records the root model and its visual. OperationBegan is raised on every call,
        /// including repeated configuration.
        /// </summary>
        public void Configure(DataObject modelRoot, FrameworkElement toVisual)
        {
            _modelVisual = toVisual;
            _model = modelRoot;

            if (OperationBegan != null)
            {
                OperationBegan(this, System.EventArgs.Empty);
            }
        }

        public void Deactivate()
        {
            // Shrinking the container to zero size hides the drawn rectangle without removing the
            // adorner.
            Container.Width = 0;
            Container.Height = 0;

            if (OperationEnded != null)
            {
                OperationEnded(this, System.EventArgs.Empty);
            }
        }

        public void SetPosition(Rect rect)
        {
            Container.Width = rect.Width;
            Container.Height = rect.Height;
            Canvas.SetLeft(Container, rect.Left);
            Canvas.SetTop(Container, rect.Top);

            UpdateLabels(rect);
        }

        public void ShowQuickAdd(bool isAltDrag, InsertControlDelegate insert, Action<DataObject> select, Func<IEnumerable<Tuple<DataType, bool>>> supportedControls, bool isIosDevice)
        {
            QuickAddTextBox.Initialize(insert, select, supportedControls, _services.ControlInitializingServices.SelectedThemeKey);

            double x;
            double y;

            // There are three placements. A normal drag puts the box at the rectangle's top-left,
            // one unit higher. An alt-drag that left a 1x1 rectangle shifts the box 3 left and 7
            // up. Any other alt-drag centres the box on the rectangle: a 200x100 rectangle at (50,
            // 40) with a 100x20 box gives (100, 80).
            if (!isAltDrag)
            {
                x = Canvas.GetLeft(Container);
                y = Canvas.GetTop(Container) - 1;
            }
            else if (Container.Width == 1 && Container.Height == 1)
            {
                x = Canvas.GetLeft(Container) - 3;
                y = Canvas.GetTop(Container) - 7;
            }
            else
            {
                x = Canvas.GetLeft(Container) + Container.Width / 2;
                x -= QuickAddTextBox.Width / 2;

                y = Canvas.GetTop(Container) + Container.Height / 2;
                y -= QuickAddTextBox.Height / 2;
            }

            // Coordinates are truncated toward zero to whole units before the box is positioned.
            Canvas.SetLeft(QuickAddTextBox, (int)x);
            Canvas.SetTop(QuickAddTextBox, (int)y);

            QuickAddTextBox.Visibility = Visibility.Visible;
            QuickAddTextBox.SearchBox.Focus();
        }

        public void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        public void ElementUnloaded(DataObject model, FrameworkElement visual)
        {
        }

        public void InitializeVisual(IContainerServices containerServices)
        {
        }

        public bool InitializePosition(IAdornerLayer layer)
        {
            return false;
        }

        public void Dispose()
        {
            QuickAddTextBox.Visibility = Visibility.Collapsed;
        }

        private void UpdateLabels(Rect rect)
        {
            // Zoom is a percentage, so dividing by Zoom/100 converts the on-screen size back to
            // model size: a 300-wide rectangle at 150 zoom shows 200. Convert.ToInt32 rounds to
            // the nearest integer, with halves going to even.
            WidthLabel.Text = Convert.ToInt32(rect.Width / (_services.ViewportServices.Zoom / 100)).ToString();
            HeightLabel.Text = Convert.ToInt32(rect.Height / (_services.ViewportServices.Zoom / 100)).ToString();
        }

        /// <summary>
        /// Drawing out a new control with the mouse.
        /// </summary>
        public InteractiveOperation Operation
        {
            get { return InteractiveOperation.Create; }
        }

        public event EventHandler OperationBegan;

        public event EventHandler OperationEnded;
    }
}

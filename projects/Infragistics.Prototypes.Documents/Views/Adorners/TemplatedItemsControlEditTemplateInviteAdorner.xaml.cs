/*
 * Shows an invite adorner over the item reported by TemplatedItemsControlNoItemsPolicy and opens
 * the template editor when it is clicked. The provider pools these adorners. When placed, each
 * adorner hides itself if the control's template cannot be edited; otherwise it sizes itself to
 * the control's bounds in adorner-layer coordinates. A nested Task watches mouse input and tells a
 * click apart from a press-hold move.
 */
using Infragistics.Designers;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Documents.Tools;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(Adorners.Policies.TemplatedItemsControlNoItemsPolicy))]
    public class TemplatedItemsControlEditTemplateInviteAdornerProvider
        :ReusableAdornerProvider<TemplatedItemsControlEditTemplateInviteAdorner>
    {
        public TemplatedItemsControlEditTemplateInviteAdornerProvider(
            DesignerServices services,
            Adorners.Policies.TemplatedItemsControlNoItemsPolicy policy)
            : base(services)
        {
        }

        protected override TemplatedItemsControlEditTemplateInviteAdorner CreatePooledAdorner()
        {
            return new TemplatedItemsControlEditTemplateInviteAdorner(this);
        }
    }

    public partial class TemplatedItemsControlEditTemplateInviteAdorner : BaseUserControlAdorner
    {
        public TemplatedItemsControlEditTemplateInviteAdorner()
        {
        }

        public TemplatedItemsControlEditTemplateInviteAdorner(
            TemplatedItemsControlEditTemplateInviteAdornerProvider provider)
            : base(provider, false)
        {
            InitializeComponent();
            SetZIndex(AdornerIndex.TemplatedItemsControlEditTemplateInvite);
            // The adorner creates and registers its own Task, which needs the services as
            // ViewDesignerServices.
            Tasks.Add(new Task((ViewDesignerServices)Services, this));
        }

        private ViewDesignerServices DesignerServices
        {
            get { return (ViewDesignerServices) Services; }
        }

       
        /// <summary>
        /// The model must be an ITemplatedItemsControl; the cast throws otherwise.
        /// </summary>
        public override void UpdateRelativeProperties(Models.Data.DataObject model, FrameworkElement visual)
        {
            // Compute bounds
            ITemplatedItemsControl itemsControl = (ITemplatedItemsControl) model;

            if (!DesignerServices.TemplateEditorServices.CanEditTemplate(itemsControl))
            {
                // Collapsing rather than removing lets the same pooled adorner show again on a
                // later update once editing is allowed.
                Visibility = Visibility.Collapsed;
                return;
            }

            Visibility = Visibility.Visible;

            Rect oldBounds = Services.Tree.GetBounds(model);
            // Empty bounds leave the previous position and size in place while the adorner stays
            // visible.
            if (oldBounds.IsEmpty) return;

            Rect adornerBounds = GetAdornerBounds();
            // Tree bounds are in model-view space and are transformed into the adorner layer
            // before being compared with the adorner's current bounds.
            Rect bounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(oldBounds);

            // Position, size and the bounds notification change only when the bounds actually
            // differ, and listeners receive both the old and the new rectangle.
            if (bounds != adornerBounds)
            {
                // Update "formal" properties + notify
                Canvas.SetLeft(this, bounds.X);
                Canvas.SetTop(this, bounds.Y);
                Width = bounds.Width;
                Height = bounds.Height;

                NotifyBoundsChanged(adornerBounds, bounds);
            }
        }


        public class Task : BaseTask
        {
            private readonly ViewDesignerServices _services;
            private readonly TemplatedItemsControlEditTemplateInviteAdorner _adorner;
            /// <summary>
            /// Set by a press-hold move and cleared on release; while set, a left button up does
            /// not open the editor.
            /// </summary>
            private bool _moving;


            public Task(ViewDesignerServices services, TemplatedItemsControlEditTemplateInviteAdorner adorner)
            {
                _services = services;

                _adorner = adorner;

                SubscribeAndActivate(PressHoldMoveInput, OnPressHoldAndMove, false);
                SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp, false);
                SubscribeAndActivate(ReleaseInput, OnRelease, false);
            }


            private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
            {
                // Example: a plain click arrives here with _moving false and starts editing the
                // adorned control's template.
                if (!_moving) _services.TemplateEditorServices.EditTemplate((ITemplatedItemsControl)_adorner.AdornedModel);
            }

            private void OnRelease(object sender, ExecutedToolEventArgs e)
            {
                _moving = false;
            }

            private void OnPressHoldAndMove(object sender, ExecutedToolEventArgs e)
            {
                _moving = true;
            }
        }
    }
}

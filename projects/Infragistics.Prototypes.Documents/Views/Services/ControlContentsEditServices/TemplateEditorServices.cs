/*
 * Runs nested template edit sessions on the design surface, with a stack of
 * TemplateEditorRootContainer entries whose top is the innermost session. EnterEdit pushes a
 * container, builds a TemplatePage that holds the edited template, dims the content underneath to
 * 0.4 opacity and activates the new content's layer. ExitEdit reverses that: it pops the
 * container, removes the page's content from the model roots and brings the last remaining root
 * content back to full opacity. The public EditTemplate overloads first pass through
 * ConfirmTemplateEdit and then ask ContainerEditServices to edit the template as a container.
 * ExitTemplateEdit ends container edits until the stack shrinks, and a change of key frame ends
 * the edit through the same path. While a session is open, a handler on interactive operations
 * turns off auto height on list item content that is being moved.
 */
namespace Infragistics.Prototypes.Documents.Views.Services.ControlContentsEditServices
{
    using SR = Infragistics.Prototypes.Documents.Views.SR;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.Data;
    using Infragistics.Prototypes.Controls.Design;
    using Infragistics.Prototypes.Documents.Services;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Files;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Design;
    using Infragistics.Prototypes.Model.Views.Interactions;
    using Infragistics.Prototypes.Model.Views.Primitives;
    using Infragistics.Prototypes.Model.Views.Templates;
    using Infragistics.Designers.Services;
    using Infragistics.Prototypes.Model.Views.Data;
    using Page = Infragistics.Prototypes.Model.Views.Page;
    using DataObject = Infragistics.Models.Data.DataObject;
    using Color = System.Windows.Media.Color;

    /// <summary>
    /// Encapsulates services used to edit design-time templates.
    /// </summary>
    public class TemplateEditorServices
    {
        /// <summary>
        /// Style name given to the Content of every generated template edit page.
        /// </summary>
        private const string TemplateEditViewContentStyle = "TemplateEditViewContentStyle";
        private readonly ViewDesignerServices _services;
        /// <summary>
        /// Stack of open template sessions, with the innermost on top. Its Count drives
        /// IsEditingTemplate, and ExitEdit throws unless the container passed to it is the one on
        /// top.
        /// </summary>
        private readonly Stack<TemplateEditorRootContainer> _editedTemplates;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateEditorServices"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        public TemplateEditorServices(ViewDesignerServices services)
        {
            _services = services;
            // Any key frame change while a template is being edited ends the edit; see
            // OnBeforeEditedStateChange.
            _services.SceneEditorServices.BeforeEditedStateChange += this.OnBeforeEditedStateChange;
            _editedTemplates = new Stack<TemplateEditorRootContainer>();
        }

        /// <summary>
        /// Occurs when a template edit has been started.
        /// </summary>
        /// <remarks>
        /// The occurrence of this event indicates a change to the <see cref="EditedTemplate"/> 
        /// property to a non-null value.
        /// </remarks>
        public event EventHandler<EventArgs> EditStarted;

        /// <summary>
        /// Occurs when a template edit has ended, specifically when the <see cref="EditedTemplate"/> 
        /// property has changed to null.
        /// </summary>
        public event EventHandler<EventArgs> EditEnded;

        /// <summary>
        /// Gets the template that is being edited or null if no template is being edited.
        /// </summary>
        public Template EditedTemplate
        {
            get
            {
                // This guard is needed because Stack.Peek throws InvalidOperationException on an
                // empty stack.
                if (!this.IsEditingTemplate)
                {
                    return null;
                }

                return _editedTemplates.Peek().EditedTemplate;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a template is being edited.
        /// </summary>
        public bool IsEditingTemplate
        {
            get
            {
                return _editedTemplates.Count > 0;
            }
        }

        private bool IsNewTemplate
        {
            get
            {
                // The && short-circuits, so Peek is only reached when at least one session is
                // open.
                return this.IsEditingTemplate && _editedTemplates.Peek().State.IsNewTemplate;
            }
        }

        /// <summary>
        /// Resets the template of the given control to its source state.
        /// </summary>
        /// <param name="sharedPart">The control to reset its template.</param>
        public void ResetTemplate(ISharedPart sharedPart)
        {
            // The reset goes through the shared control in the scene editor, not through the
            // template object.
            _services.SceneEditorServices.ResetToSource(sharedPart.SharedControl);
        }

        /// <summary>
        /// Determines whether the template of the given shared part can be edited in the current state of the system.
        /// </summary>
        /// <param name="control">The shared part control to check if its template can be edited.</param>
        public bool CanEditTemplate(ISharedPart control)
        {
            // A template that was itself produced by instantiating another template cannot be
            // edited.
            return !Templates.WasAddedByInstantiatedTemplate(control.Template);
        }

        /// <summary>
        /// Puts the design surface in template edit mode for the given shared part.
        /// </summary>
        /// <param name="sharedPart">The shared part whose template is to be edited.</param>
        public void EditTemplate(ISharedPart sharedPart)
        {
            // Unlike the items control overload, this one performs no CanEditTemplate check; only
            // the key frame confirmation in the private EditTemplate applies.
            EditTemplate(sharedPart.Template);
        }

        /// <summary>
        /// Determines whether the template of the given items control can be edited in the current state of the system.
        /// </summary>
        /// <param name="control">The items control to check if its template can be edited.</param>
        public bool CanEditTemplate(ITemplatedItemsControl control)
        {
            return !Templates.WasAddedByInstantiatedTemplate(control.Template);
        }

        /// <summary>
        /// Puts the design surface in template edit mode for the given items control.
        /// </summary>
        /// <param name="control">The items control whose template is to be edited.</param>
        public void EditTemplate(ITemplatedItemsControl control)
        {
            if (!this.CanEditTemplate(control))
            {
                return;
            }

            this.EditTemplate(control.Template);
        }

        /// <summary>
        /// Exits the current template edit session.
        /// </summary>
        public void ExitTemplateEdit()
        {
            // Stores the current depth. Ending the current container may only close a container
            // nested inside the template, so the loop keeps ending containers until the template
            // stack count differs from this value.
            int templateEditsCount = _editedTemplates.Count;
            do
            {
                _services.ContainerEditServices.EndEditCurrentContainer(ContainerEditSource.Other);
            }
            while (_editedTemplates.Count == templateEditsCount);
        }

        /// <summary>
        /// Displays a notice to confirm if the given template associated with a control should be edited.
        /// </summary>
        /// <param name="template">The template of a control to evaluate.</param>
        /// <returns>
        /// True if the template can be edited.
        /// Otherwise, false.
        /// </returns>
        public bool ConfirmTemplateEdit(Template template)
        {
            // A template added in a different key frame is not edited directly. The user instead
            // gets an info notice whose OK action opens the template as a container through
            // ContainerEditServices, which does not repeat this check.
            if (!_services.SceneEditorServices.WasAddedInCurrentKeyFrame(template))
            {
                // The owner's design metadata supplies the control name shown in the notice text.
                string controlName = template.TemplateOwner.GetDataType().GetMetadata<ControlDesignMetadata>().ControlName;
                var viewDesignerShellServices = _services.ViewDesignerShellServices;
                viewDesignerShellServices.AddNotice(
                    SR.TemplateEditorEditTemplateWarningTitle,
                    SR.TemplateEditorEditTemplateOnAnotherStateWarningDescription(controlName),
                    template.TemplateOwner,
                    NoticeSeverity.Info,
                    okLabel: SR.TemplateEditorEditTemplateOnAnotherStateWarningOkLabel,
                    okAction: () => _services.ContainerEditServices.EditContainer(template as ViewElement, ContainerEditSource.Other));

                // The method returns false even when the user later accepts the notice; in that
                // case the edit starts from the okAction callback.
                return false;
            }
            
            return true;
        }

        internal void EnterEdit(TemplateEditorRootContainer container)
        {
            // The selection is cleared before the session is pushed and its page becomes the
            // active content.
            _services.SelectionServices.UnselectAll();
            // The container is pushed before the view is built and EditStarted is raised, so
            // EditedTemplate and IsEditingTemplate already report the new session to handlers. For
            // example, edit bounds of (120, 40, 300, 200) place the page at left 120 and top 40,
            // while empty bounds place it at (0, 0).
            _editedTemplates.Push(container);

            Rect editBounds = container.TemplateEditBounds;
            this.AddEditTemplateView(this.CreateTemplateEditView(container.State), editBounds.IsEmpty ? default(Point) : new Point(editBounds.X, editBounds.Y));
            // Each session adds this subscription, and the matching ExitEdit removes it.
            _services.InteractiveOperationsServices.OperationBegan += this.InteractiveOperationsServicesBegan;

            this.NotifyEditStarted();
            _services.FocusDesignSurface();
        }

        internal void ExitEdit(TemplateEditorRootContainer rootContainer, ContainerEditSource containerEditSource)
        {
            // Precondition: a session must be open, or the call fails before any state changes.
            DataContract.RequiresState(this.EditedTemplate != null, "EditedTemplate != null");
            Template template = this.EditedTemplate;
            var controlsWithTemplates = template.TemplateOwner as ITemplatedItemsControl;
            // Automatic cell insertion happens only when the user ends the edit interactively.
            if (containerEditSource == ContainerEditSource.UserInteractive)
            {
                bool isNewTemplate = this.IsNewTemplate;
                // This case covers a new template that now has content while its owning items
                // control has no children yet. The code selects the control, updates its layout so
                // that the view is current, and inserts a first cell to the right, or downward if
                // a right insertion is not allowed.
                if (isNewTemplate && template.HasContent() && controlsWithTemplates != null && controlsWithTemplates.Children.Count == 0)
                {
                    _services.SelectionServices.SelectOnly(controlsWithTemplates.Control);
                    UIElement view = _services.ModelViewServices.GetViewFor(controlsWithTemplates.Control);
                    if (view != null)
                    {
                        view.UpdateLayout();
                    }

                    if (_services.ControlDesignServices.CanInsertCell(CellDirections.Right))
                    {
                        _services.ControlDesignServices.Insert(CellDirections.Right);
                    }
                    else if (_services.ControlDesignServices.CanInsertCell(CellDirections.Down))
                    {
                        _services.ControlDesignServices.Insert(CellDirections.Down);
                    }
                }
            }

            // This check comes after the insertion step, so a mismatched container throws with the
            // stack unchanged, but any cell that was inserted stays.
            if (rootContainer != _editedTemplates.Peek())
            {
                throw DataContract.RaiseInvalidOperationException("Invalid root container");
            }

            _editedTemplates.Pop();
            // Teardown mirrors AddEditTemplateView: the layer is cleared and the page content is
            // removed from the model roots. The last remaining root content is then reactivated
            // and its opacity is set back from 0.4 to 1.
            _services.LayerManager.ActiveLayer.Children.Clear();
            _services.ModelServices.RemoveModelRoot(_services.LayerManager.ActiveContent);
            // The index is read after RemoveModelRoot, so it refers to the last root content that
            // remains.
            _services.LayerManager.ActivateBottomLayer(_services.LayerManager.RootContents.Count - 1);
            Content bottomContent = _services.LayerManager.RootContents[_services.LayerManager.RootContents.Count - 1];
            UIElement canvasBottomContent = _services.ToVisual(bottomContent);
            canvasBottomContent.Opacity = 1d;

            if (controlsWithTemplates != null)
            {
                KeyFrame ownerKeyFrame = _services.SceneEditorServices.GetOwnerKeyFrame(controlsWithTemplates.Owner);
                // Templates are reapplied to the owner only when the owner belongs to the key
                // frame currently being edited.
                if (ownerKeyFrame != null && ownerKeyFrame == _services.SceneEditorServices.CurrentKeyFrame)
                {
                    Templates.ApplyTemplates(controlsWithTemplates.Owner, true);
                }
            }

            // EditEnded fires after the pop, so EditedTemplate already returns the outer session's
            // template, or null if no session remains.
            this.NotifyEditEnded();
            _services.InteractiveOperationsServices.OperationBegan -= this.InteractiveOperationsServicesBegan;
        }

        /// <summary>
        /// Acts only on mouse move operations whose single affected model is the content of the
        /// edited template's ListItemContent. If that content has auto height, it is pinned to its
        /// current rendered size with auto width turned on and auto height turned off. For example,
        /// a rendered size of 250.7 by 80.4 becomes bounds of 250 by 80 after the int casts
        /// truncate.
        /// </summary>
        private void InteractiveOperationsServicesBegan(object sender, EventArgs e)
        {
            var moveHelper = sender as MouseMoveOperationHelper;
            if (moveHelper == null)
            {
                return;
            }

            if (moveHelper.Element == null)
            {
                return;
            }

            HashSet<DataObject> affectedModels = moveHelper.Element.AffectedModels;
            var itemsListContent = this.EditedTemplate.Content as ListItemContent;
            if (affectedModels.Count != 1 || itemsListContent == null || affectedModels.Single() != itemsListContent.Content)
            {
                return;
            }

            Action autoSizeAction = () =>
            {
                Bounds bounds = this.EditedTemplate.Content.GetBounds();
                if (bounds.AutoHeight)
                {
                    Rect templateBounds = _services.Tree.GetBounds(this.EditedTemplate.Content);
                    this.EditedTemplate.Content.SetBounds(Bounds.Create(0, 0, (int)templateBounds.Width, (int)templateBounds.Height, 0, int.MaxValue, 0, int.MaxValue, autoWidth: true, autoHeight: false));
                }
            };

            // When a transaction is already in progress, the bounds change joins it; otherwise it
            // is wrapped in its own transaction.
            if (_services.UndoRedoServices.IsTransactionInProgress)
            {
                autoSizeAction();
            }
            else
            {
                _services.ExecuteInsideTransaction("Remove content autosize", autoSizeAction);
            }
        }

        private void EditTemplate(Template template)
        {
            if (!_services.TemplateEditorServices.ConfirmTemplateEdit(template))
            {
                return;
            }

            _services.ContainerEditServices.EditContainer(template);
        }

        /// <summary>
        /// Builds a page that reuses the Ids of the source view, its content and its first layer.
        /// The page's width and height are 0 when the edit bounds are empty, and otherwise the
        /// bounds truncated to int.
        /// </summary>
        private View CreateTemplateEditView(TemplateEditState state)
        {
            Content sourceContent = _services.LayerManager.ActiveContent;
            Rect bounds = state.TemplateEditBounds;
            var view = new TemplatePage(sourceContent.OwnerView)
            {
                Id = sourceContent.OwnerView.Id,
                Content = new Content
                {
                    Id = sourceContent.Id,
                    Style = TemplateEditViewContentStyle,
                    Width = bounds.IsEmpty ? 0 : (int)state.TemplateEditBounds.Width,
                    Height = bounds.IsEmpty ? 0 : (int)state.TemplateEditBounds.Height,
                    Layers =
                    {
                        new Layer
                        {
                            Id = sourceContent.Layers[0].Id
                        }
                    }
                }
            };

            // The file source and the document id are copied to the page only when the source view
            // has them.
            File file = File.GetSource(sourceContent.OwnerView);
            if (file != null)
            {
                File.SetSource(view, file);
            }
 
            DocRef documentId = DocRef.GetDocumentId(sourceContent.OwnerView);
            if (documentId != null)
            {
                DocRef.SetDocumentId(view, documentId);
            }

            this.SetTemplateViewBackgroundColor(state, view);

            // Width and Height are fixed before the template is placed in the page's single layer.
            this.ConfigureEditedTemplateContainer(state);

            Layer layer = view.Content.Layers[0];
            // Dropping onto the template page's layer is turned off.
            DesignMetadata.SetIsDropSupported(layer, Optional.Get(false));
            layer.Children.Add(state.EditedTemplate);

            return view;
        }

        /// <summary>
        /// Each axis is NaN (auto size) when the metadata allows resizing on that axis or the
        /// bounds are empty; otherwise it is fixed to the bounds. For example, a Vertical-only
        /// ResizeDirection with 300 by 200 bounds gives a width of 300 and a height of NaN.
        /// </summary>
        private void ConfigureEditedTemplateContainer(TemplateEditState state)
        {
            Infragistics.Prototypes.Controls.Design.IDesignMetadata designMetadata = _services.ControlDesignServices.GetMetadata(state.EditedTemplate.Content);
            ResizeDirections resizeDirection = designMetadata.ResizeDirection;

            Rect templateEditBounds = state.TemplateEditBounds;
            state.EditedTemplate.Width = (
                (resizeDirection & ResizeDirections.Horizontal) != 0) ?
                double.NaN : (templateEditBounds.IsEmpty ? double.NaN : templateEditBounds.Width);
            state.EditedTemplate.Height = (
                (resizeDirection & ResizeDirections.Vertical) != 0) ?
                double.NaN : (templateEditBounds.IsEmpty ? double.NaN : templateEditBounds.Height);
        }

        private void SetTemplateViewBackgroundColor(TemplateEditState state, View templateView)
        {
            ViewElement contentOwner = state.EditedTemplate.TemplateOwner;

            // The background is copied only when the owner's data type has a "Background" property
            // whose instance type is Color; otherwise the page keeps its default background.
            DataProperty backgroundProperty = contentOwner.GetDataType().GetProperty("Background");
            if (backgroundProperty != null && backgroundProperty.Type.InstanceType == typeof(Color))
            {
                templateView.Content.Background = (Color)backgroundProperty.GetValue(contentOwner);
            }
        }

        private void AddEditTemplateView(View templateView, Point position)
        {
            // The content covered by the page is the last root content, read before the page's
            // content is added as a model root.
            Content sourceContent = _services.LayerManager.RootContents[_services.LayerManager.RootContents.Count - 1];
            UIElement canvasContent = _services.ToVisual(sourceContent);
            canvasContent.Opacity = 0.4;
            ViewHost.Attach(templateView, _services.ViewContext);
            _services.ModelServices.AddAsModelRoot(templateView.Content);
            // Count - 1 is read after AddAsModelRoot, and layer 0 is the page's single layer.
            _services.LayerManager.ActivateContent(_services.LayerManager.RootContents.Count - 1, 0);

            UIElement canvasTemplateView = _services.ToVisual(templateView.Content);
            Canvas.SetLeft(canvasTemplateView, position.X);
            Canvas.SetTop(canvasTemplateView, position.Y);
        }

        private void OnBeforeEditedStateChange(object sender, SceneEditorEventArgs e)
        {
            // Only a real key frame change ends the edit; a state change within the same key frame
            // leaves it open.
            if (this.IsEditingTemplate && e.OldKeyFrame != e.NewKeyFrame)
            {
                this.ExitTemplateEdit();
            }
        }

        private void NotifyEditEnded()
        {
            if (EditEnded != null)
            {
                EditEnded(this, EventArgs.Empty);
            }
        }

        private void NotifyEditStarted()
        {
            if (EditStarted != null)
            {
                EditStarted(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// A Page that returns the source view's bind scope, so bindings inside the edited template
        /// resolve against the view the template came from.
        /// </summary>
        private class TemplatePage : Page
        {
            private readonly View _sourceView;
            public TemplatePage(View sourceView)
            {
                _sourceView = sourceView;
            }

            protected override IBindScope CreateBindScope()
            {
                return _sourceView.BindScope;
            }
        }
    }
}

/*
 * Builds screen part models and turns selected controls on a scene into a new screen part, plus an
 * instance that takes their place. The static Create overloads make an empty 200x200 bordered part
 * with two layers and one scene holding one key frame. They then apply options: cloned content
 * becomes Add operations on that key frame, and size and border values are copied onto the
 * content. CreateScreenPart chooses a path from the selection's top-level elements: a lone
 * container box or group is unwrapped so its children become the content, and anything else is
 * copied as it is. ExtractScreenPart builds the part, passes it to a caller-supplied function for
 * a file reference, and replaces the original controls with an instance placed at their bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Editor for screen parts.
    /// </summary>
    public class ScreenPartEditor
    {
        /// <summary>
        /// Every read of RootLayer and ViewContext goes through this editor, so both follow its
        /// current scene view.
        /// </summary>
        private readonly SceneEditor _editor;
        /// <summary>
        /// Used by CreateScreenpartFrom to copy the chosen controls before they become screen part
        /// content.
        /// </summary>
        private readonly CopyPasteEditor _copyPasteEditor;

	    /// <summary>
		/// Initializes new instance of <see cref="ScreenPartEditor"/> class.
		/// </summary>
	    public ScreenPartEditor(SceneEditor editor, CopyPasteEditor copyPasteEditor)
	    {
		    _editor = editor;
	        _copyPasteEditor = copyPasteEditor;
		}

    	/// <summary>
    	/// Gets the view context.
    	/// </summary>
    	public IVisualContext ViewContext
    	{
    		get { return _editor.ViewContext; }
    	}

		/// <summary>
		/// Fallback target for the new instance when the extracted elements have no common parent
		/// container.
		/// </summary>
		private IContainer RootLayer
		{
			get { return _editor.SceneView.Content.RootLayer; }
		}

		/// <summary>
		/// Creates new screen part.
		/// </summary>
		/// <returns>New screen part.</returns>
        public static ScreenPart Create()
		{
			// Defaults of 200x200 and a transparent background stay unless SetSize or SetBorder
			// override them; SetInitialContent fills the layers through Content.RootLayer and
			// Content.AnnotationsLayer.
			var screenPart = new ScreenPart
			{
                Content = new BorderedContent
			    {
			        Width = 200,
			        Height = 200,
			        Layers =
			        {
			            new Layer(),
			            new AnnotationsLayer()
			        },
                    Background = Colors.Transparent,
			    }
			};
			

			// SetInitialContent depends on this scene's single key frame, because it records
			// content into KeyFrames[0] of DefaultScene.
			screenPart.Scenes.Add( new Scene
			{
				Title = SR.InitialState,
				KeyFrames = { new KeyFrame() },
				Created = DateTime.UtcNow
			} );
            return screenPart;
		}

        /// <summary>
        /// Creates a new screen part from specified options.
        /// </summary>
        public static ScreenPart Create(CreateScreenPartOptions options)
        {
            var screenPart = Create();

            // Content, then size, then border; each helper leaves the defaults from Create() in
            // place when options is null.
            SetInitialContent(screenPart, options);
            SetSize(screenPart, options);
            SetBorder(screenPart, options);
            
            return screenPart;
        }

        /// <summary>
        /// Gets whether the specified object can be used to create a screen part.
        /// </summary>
        public static bool CanCreateScreenPart(Control target)
        {
            if (target == null)
            {
                return false;
            }
            // Controls that are items of an items control are refused outright.
            if (target is IItem)
            {
                return false;
            }
            var metadata = target.GetDataType().GetMetadata<DesignMetadata>();
            // A type without DesignMetadata, or whose metadata disallows it, cannot go into a
            // screen part.
            if (metadata == null || !metadata.CanBeAddedToScreenpart)
            {
                return false;
            }
            // Without nested screen part support, the target and each of its components are
            // searched through their whole data graph, and one ScreenPartInstance anywhere refuses
            // the target.
            if (!Features.SupportNestedScreenParts())
            {
                foreach (var control in CompositeControlEditor.GetControlComponents(target).Concat(new[] { target }))
                {
                    // Check for nested screen part -> can't extract
                    if (DataVisitor.GetObjects(control).OfType<ScreenPartInstance>().Any())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Gets whether the specified object can be used to create a screen part.
        /// </summary>
        public static bool CanCreateScreenPart(IEnumerable<Control> selection)
        {
            // Materialized once because the selection is enumerated again below.
            var array = selection.ToList();
            if (array.Count == 0)
            {
                return false;
            }

            // A single control that fails the per-control rules rejects the whole selection.
            if (!array.All(CanCreateScreenPart))
            {
                return false;
            }

            // Only annotations selected -> can't extract
            var topLevelElements = array.GetTopLevelElements().ToList();
            // Only top-level elements are checked, so an annotation together with a box passes,
            // but two annotations alone are refused.
            if (topLevelElements.All(e => e.GetDataType().GetMetadata<DesignMetadata>().IsAnnotation))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Creates a screen part based on the specified controls.
        /// </summary>
        public ScreenPart CreateScreenPart(IEnumerable<Control> controls)
        {
            // Applies the same rules as CanCreateScreenPart, so callers should check first.
            DataContract.Assert(CanCreateScreenPart(controls));
            var array = controls.GetTopLevelElements().ToList();
            // Unwrapping happens only for exactly one top-level container box or group; two or
            // more elements, or one other control, are copied together as they are.
            if (array.Count == 1)
            {
                if (array[0] is ContainerBox containerBox)
                {
                    return this.CreateScreenpartFromContainerBox(containerBox);
                }
                else if (array[0] is Group group)
                {
                    return this.CreateScreenpartFromGroup(group);
                }
            }

            return this.CreateScreenpartFrom(array);
        }

        /// <summary>
        /// Extracts selected controls into a new screen part.
        /// </summary>
        /// <param name="controls">Controls selected by the user. They are replaced with the instance of the extracted screen part.</param>
        /// <param name="createScreenPartFile">
        /// A function that is called to create and save a screen part file. It's argument is the screen part model, the return value
        /// is a reference to the screen part file.
        /// </param>
        public ScreenPartInstance ExtractScreenPart(IEnumerable<Control> controls, Func<ScreenPart, DocRef> createScreenPartFile, string id = null)
        {
            // Components of composite controls are added so they are measured and removed with
            // their owners; Union drops duplicates.
            controls = controls.Union(controls.SelectMany(e => CompositeControlEditor.GetControlComponents(e))).ToList();
            var array = controls.GetTopLevelElements<Control>().ToList();
            if (array.Count > 0)
            {
                // The first element's owner view stands for all of them and is used to find the
                // ViewHost and its view context.
                var owner = array[0].OwnerView;
                if (owner == null)
                {
                    throw DataContract.RaiseInvalidOperationException(
                        "Cannot extract a screen part from independent controls.");
                }
                var viewHost = ViewHost.GetViewHost(owner);
                if (viewHost == null)
                {
                    throw DataContract.RaiseInvalidOperationException("ViewHost is not configured on edited view.");
                }
                var viewContext = (IVisualContext)viewHost.ViewContext;

                // Built while the originals are still in place, since the copy is taken from them.
                var newScreenPart = CreateScreenPart(array);
                // The instance goes where the selection lived: the container shared by all
                // elements, or else the root layer.
                var commonParentContainer = array.GetCommonParentContainer() ?? this.RootLayer;
                var bounds = viewContext.GetBounds(controls);

                // The caller saves the part and returns its reference, which the instance keeps as
                // TemplateReference.
                var screenPartFile = createScreenPartFile(newScreenPart);
                var screenPartInstance = new ScreenPartInstance
                {
                    TemplateReference = screenPartFile
                };

				// Keeps the instance's own size and moves its origin to the selection's top-left,
				// truncated: bounds at (10.7, 20.2) give (10, 20). Then the position is translated
				// from the scene content into the common parent's coordinates.
				screenPartInstance.SetBounds(screenPartInstance.GetBounds().MoveTo((int)bounds.X, (int)bounds.Y));
				viewContext.TranslateToContainer(screenPartInstance, _editor.SceneView.Content, commonParentContainer);

                foreach (Control element in array)
                {
                    // Elements without a parent container are skipped.
                    element.ParentContainer?.Remove(element);
                }
                // A null or empty id keeps the instance's own Id.
                if (!string.IsNullOrEmpty(id))
                {
                    screenPartInstance.Id = id;
                }
                // Added after the originals are removed, so the instance is appended at the end of
                // the children.
                commonParentContainer.Children.Add(screenPartInstance);

                return screenPartInstance;
            }

            // An empty selection returns null without calling createScreenPartFile.
            return null;
        }

        private static void SetInitialContent(ScreenPart screenPart, CreateScreenPartOptions options)
        {
            if (options == null) return;

            // Relies on the scene and key frame that Create() always makes.
            var keyFrame = screenPart.DefaultScene.KeyFrames[0];
            var layer = screenPart.Content.RootLayer;
            var annotationsLayer = screenPart.Content.AnnotationsLayer;
            
            if (options.InitialContent != null)
            {
                CloneWriter cloneWriter = new CloneWriter(true);

                foreach (DataObject item in options.InitialContent)
                {
                    DesignMetadata metadata = item.GetDataType().GetMetadata<DesignMetadata>();
                    IDataCollection target;
                    // Annotations go to the annotations layer and all other items to the root
                    // layer; metadata is not null-checked, so each item's type needs
                    // DesignMetadata.
                    if (metadata.IsAnnotation)
                    {
                        target = annotationsLayer.Children;
                    }
                    else
                    {
                        target = layer.Children;
                    }

                    // Items are not put straight into a layer: each clone is recorded as an Add
                    // operation on the first key frame, and the caller's items are left unchanged.
                    keyFrame.Operations.Add(OperationFactory.Add(screenPart, target, item.Clone(cloneWriter)));
                }
            }
        }

        private static void SetSize(ScreenPart screenPart, CreateScreenPartOptions options)
        {
            // Without a size value, the 200x200 default from Create() remains.
            if (options == null || !options.Size.HasValue) return;

            screenPart.Content.Width = options.Size.Value.Width;
            screenPart.Content.Height = options.Size.Value.Height;
        }

        private static void SetBorder(ScreenPart screenPart, CreateScreenPartOptions options)
        {
            // The cast holds because Create() always builds BorderedContent.
            var borderedContent = (BorderedContent) screenPart.Content;
            if (options == null) return;

            // Each option is applied only when set, so unset ones keep the defaults, such as the
            // transparent background.
            if (options.BorderColor != null)
            {
                borderedContent.BorderColor = options.BorderColor.Value;
            }
            
            if (options.BorderThickness != null)
            {
                borderedContent.BorderThickness = options.BorderThickness.Value;
            }

            if (options.Background != null)
            {
                borderedContent.Background = options.Background.Value;
            }

            if (options.CornerRadius != null)
            {
                borderedContent.CornerRadius = options.CornerRadius.Value;
            }

            if (options.Opacity != null)
            {
                borderedContent.Opacity = options.Opacity.Value;
            }
        }

        /// <summary>
        /// The group itself is not copied: its children become the content, and the group's opacity
        /// moves onto the part.
        /// </summary>
        private ScreenPart CreateScreenpartFromGroup(Group group)
        {
            var options = new CreateScreenPartOptions
            {
                Opacity = group.Opacity
            };

            // Size is left as zero, so the part is sized to the children's combined bounds, and
            // the children are shifted to the origin.
            return this.CreateScreenpartFrom(new HashSet<Control>(group.Children), parent: group.ParentContainer, options: options);
        }

        private ScreenPart CreateScreenpartFromContainerBox(ContainerBox containerBox)
        {
            // Child fills parent
            if (!double.IsNaN(Viewbox.GetContentWidth(containerBox)) || !double.IsNaN(Viewbox.GetContentHeight(containerBox)))
            {
                var child = new HashSet<Control> { containerBox };
                return this.CreateScreenpartFrom(child);
            }

            // Otherwise the box's border, background, corner radius and opacity move onto the part
            // itself, and only its children are copied.
            var options = new CreateScreenPartOptions
            {
                BorderColor = containerBox.Color,
                BorderThickness = containerBox.Thickness,
                Background = containerBox.Background,
                CornerRadius = containerBox.CornerRadius,
                Opacity = containerBox.Opacity
            };

            // The part takes the box's full size, truncated to whole units.
            var childSize = this.ViewContext.GetBounds(containerBox, null);
            // Children keep their positions inside the box (translateToZero is false) and are then
            // moved by the left and top padding, truncated: padding (8.9, 4) moves them by (8, 4).
            var childrenTranslate = new Position((int)containerBox.Padding.Left, (int)containerBox.Padding.Top);
            return this.CreateScreenpartFrom(new HashSet<Control>(containerBox.Content.Children), new Dimensions((int)childSize.Width, (int)childSize.Height), containerBox.ParentContainer, options, false, childrenTranslate);
        }

        private ScreenPart CreateScreenpartFrom(IEnumerable<Control> controls, Dimensions screenPartSize = default(Dimensions), IContainer parent = null, CreateScreenPartOptions options = null, bool translateToZero = true, Position translateChildren = default)
        {
            // Components are added, the list is reduced to top-level elements, and these are
            // sorted by z-order so the copies stack like the originals.
            var models = controls
                .Union(controls.SelectMany(e => CompositeControlEditor.GetControlComponents(e)))
                .GetTopLevelElements<Control>()
                .OrderBy(Infragistics.Prototypes.Model.Views.ViewElementTreeHelper.CompareZOrder)
                .ToList();
            // A zero size means the part is measured from the models' combined bounds, truncated:
            // 150.6 x 80.2 gives 150 x 80.
            if (screenPartSize == Dimensions.Zero)
            {
                var size = this.ViewContext.GetBounds(models);
                screenPartSize = new Dimensions((int)size.Width, (int)size.Height);
            }

            // Navigation interactions are copied along with the controls; with translateToZero the
            // copies are moved to the origin, otherwise they keep their positions.
            var copyOptions = new CopyOptions(CopyInteractions.Navigations, translateToZero ? CopyOptions.Translate.Zero : CopyOptions.Translate.None, false, null);

            var spInstanceModels = this._copyPasteEditor.Copy(models, copyOptions).ToList();

            for (var i = 0; i < spInstanceModels.Count; i++)
            {
                var item = spInstanceModels[i];

                // Translate screen part controls
                if (translateChildren != Position.Zero)
                {
                    var bounds = BoundsHelper.GetBounds(item, false);
                    if (bounds != null)
                    {
                        BoundsHelper.SetBounds(item, bounds.Move(translateChildren.X, translateChildren.Y));
                    }
                }
            }

            // Runs before the list becomes content because it may replace entries with clones.
            this.CheckForDuplicateId(spInstanceModels);

            // A caller's options object is reused, and its InitialContent and Size are
            // overwritten.
            options ??= new CreateScreenPartOptions();
            options.InitialContent = spInstanceModels;
            options.Size = new OptionalDimensions {Value = new Dimensions(screenPartSize.Width, screenPartSize.Height)};
            return Create(options);
        }

        /// <summary>
        /// The first element seen with each Id keeps it; every later element with an already seen
        /// Id is swapped for a clone made with one MappingCloneWriter shared by all models.
        /// </summary>
        private void CheckForDuplicateId(List<Control> models)
        {
            HashSet<string> seenIds = new HashSet<string>();

            var mappingCloneWriter = new MappingCloneWriter();
            for (int i = 0; i < models.Count; i++)
            {
                var model = models[i];
                DataVisitor.Visit(model, (owner, prop, value) =>
                {
                    if (prop != null)
                    {
                        // Don't descend into calculated properties. Also skip shared control properties.
                        if (prop.IsCalculated || prop == SharedControl.CustomizationsProperty || prop == SharedControl.SceneCustomizationsProperty || prop == SharedControl.InstanceProperty)
                        {
                            return VisitorAction.Skip;
                        }
                    }

                    var viewObj = value as ViewElement;
                    if (viewObj != null)
                    {
                        // Seen ids cover every model in this call, so a repeat in a later model is
                        // also replaced.
                        if (!seenIds.Add(viewObj.Id))
                        {
                            var newObj = viewObj.Clone(mappingCloneWriter);
                            // Where the duplicate sits decides the swap: a top-level model is
                            // replaced in the list, a collection member in its slot, and otherwise
                            // the property value.
                            if (viewObj == model)
                            {
                                models[i] = (Control)newObj;
                            }
                            else if (prop.Type.IsCollection)
                            {
                                // We could have replaced a child of screen part that is not linked to its parent, so we need to 
                                // handle this case here.
                                var coll = (IDataCollection)owner;
                                // Here owner is the collection itself, so the clone takes the
                                // duplicate's index.
                                coll[coll.IndexOf(viewObj)] = newObj;
                            }
                            else
                            {
                                prop.SetValue(owner, newObj);
                            }

                            // Skip keeps the visitor out of the replaced element's subtree.
                            return VisitorAction.Skip;
                        }
                    }
                    return VisitorAction.Continue;
                });
            }
        }
    }
}

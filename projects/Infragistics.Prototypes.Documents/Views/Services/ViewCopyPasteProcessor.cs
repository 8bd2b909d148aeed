using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Customization = Infragistics.Prototypes.Model.Views.Operations.Operation;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    public class ViewCopyPasteProcessor : ICopyProcessor
    {
        private readonly ViewDesignerServices _services;
        private bool _isCut;
        private int _sharedPartOrTemplateAncestor = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="ViewCopyPasteProcessor"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <exception cref="System.ArgumentNullException">
        /// services
        /// </exception>
        public ViewCopyPasteProcessor(ViewDesignerServices services)
        {
            DataContract.NotNull(services, "services");
            _services = services;
        }


        #region ICopyProcessor interface implementation

        /// <inheritdoc/>
        /// <summary>
        /// Called when copy operation is starting.
        /// </summary>
        /// <param name="isCut">if set to <c>true</c> copy was called from cut command.</param>
        public void OnCopyStarted(bool isCut)
        {
            _isCut = isCut;
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called when object and descendents will be copied. Returns <c>true</c> if object and descendents can be copied.
        /// </summary>
        /// <param name="original">The object that will be copied.</param>
        /// <param name="property">The property in which the original object will be set in copy.</param>
        /// <param name="copy">The copied object.</param>
        /// <returns>
        /// Returns <c>true</c> if <paramref name="original" /> and descentants can be copied.
        /// </returns>
        /// <remarks>
        /// This method will be called once before each object in property is copied. Also is called in the case of
        /// copying the top object, that is when <paramref name="property" /> is <c>null</c>.
        /// </remarks>
        public bool OnCopying(DataObject original, DataProperty property, DataObject copy)
        {
            SharedPart originalSharedPart = original as SharedPart;

            if (originalSharedPart != null)
            {
                // Handle Customization collection on SharedPart copy
                SharedPart sheredPartCopy = (SharedPart)copy;
                SharedControl originalSharedControl = (SharedControl)originalSharedPart.Copy();
                originalSharedControl.Customizations.MoveTo(sheredPartCopy.Customizations, false);
                return false;
            }
            return true;
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called after copy of an object and descendents has been completed.
        /// </summary>
        /// <param name="original">The original object.</param>
        /// <param name="property">The property in which the original object will be set in copy.</param>
        /// <param name="copy">The object copy.</param>
        /// <remarks>
        /// This method will be called once before each object in property is copied. Also is called in the case of
        /// copying the top object, that is when <paramref name="property" /> is <c>null</c>. In this case all the
        /// descendents has been also completed.
        /// </remarks>
        public void OnCopied(DataObject original, DataProperty property, DataObject copy)
        {
            DataContract.NotNull(original, "original");
            DataContract.NotNull(copy, "copy");

            ViewElement elementCopy = copy as ViewElement;

            if (elementCopy != null)
            {
                ViewElement elementOriginal = (ViewElement)(original);

                // make element move relative to its previous movement, otherwise it pops back to
                // its initial state after being pasted into the new parent
                Bounds boundsOriginal = BoundsHelper.GetBounds(elementCopy, false);

                // Only set scope and template Id on cut operations and only to the top level object
                if (_isCut && property == null)
                {
                    Template template = elementOriginal.GetFirstAncestor<Template>();
                    if (template != null)
                    {
                        Template templateAncestor = elementOriginal.GetFirstAncestor<Template>();
                        ViewCopyPasteProcessorsInternals.SetTemplateId(elementOriginal,
                                                                       templateAncestor.Id);
                    }

                    string elementScope = ObjectReference.GetScope(ObjectReference.Build(null, elementOriginal));
                    {
                        ViewCopyPasteProcessorsInternals.SetScope(elementOriginal,
                                                                  elementScope);
                    }
                }

                // this has to be done before SetModelAutoSizeBounds as retrieving element size works smoothly only
                // for the original element
                if (boundsOriginal != null)
                {
                    if (property == null)
                    {
                        boundsOriginal = SetModelLayerBounds(boundsOriginal, elementCopy, elementOriginal);

                        if (_isCut)
                        {
                            SetModelLayerBounds(boundsOriginal, elementOriginal, elementOriginal);
                        }
                    }

                    SetModelAutoSizeBounds(boundsOriginal, elementCopy, elementOriginal);
                    if (_isCut)
                    {
                        SetModelAutoSizeBounds(boundsOriginal, elementOriginal, elementOriginal);
                    }
                }

                Image image = elementCopy as Image;
                if (image != null)
                {
                    _services.ImageServices.ProcessImageForSerialization(image, _services.EnvironmentServices.ActiveProject);
                }

                DataId.UuidExtensionProperty.Reset(elementCopy);

                foreach (var ev in elementCopy.GetDataType().GetMembers<DataEvent>(true))
                    ev.ClearCommands(elementCopy);

                // avoid regeneration of the id of the element in visitor
                ViewElement elementOriginalForId = (ViewElement) original;
                elementCopy.Id = elementOriginalForId.Id;
            }
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called when copy operation ends.
        /// </summary>
        /// <param name="copiedObjects">The copied objects.</param>
        /// <remarks>
        /// This method is called when the copy operation is complete. This enables extenders to orchestrate any operation that Must happen after all copy
        /// operations are done. The copied objects contain the list of top level copied objects, they are the objects marked with
        /// <see cref="DataObjectFlags.CopyTopLevelObject" />. To access the copied values you must use CopyData extension property.
        /// See <see cref="Data.Clone.CopyDataExtensions.GetCopyData(Data.DataObject,bool)" />.
        /// </remarks>
        public void OnCopyEnded(IList<DataObject> copiedObjects)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called when paste operation is starting.
        /// </summary>
        /// <param name="pasteCount">The paste count.</param>
        /// <param name="wasCut">if set to <c>true</c> copied data that will be pasted was cut.</param>
        public void OnPasteStarted(int pasteCount, bool wasCut)
        {
            _sharedPartOrTemplateAncestor = 0;
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called every time a new object will be pasted.
        /// </summary>
        /// <param name="pastedObject">The pasted object.</param>
        public void OnPastingObject(DataObject pastedObject)
        {
            if (pastedObject is SharedPart || pastedObject is Template)
            {
                _sharedPartOrTemplateAncestor++;
            }
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called just before pastedValue is set on the property of the pasted object.
        /// </summary>
        /// <param name="pastedObject">The pasted object.</param>
        /// <param name="property">The property.</param>
        /// <param name="pastedValue">The pasted value.</param>
        public void OnSetPastedPropertyValue(DataObject pastedObject, DataProperty property, object pastedValue)
        {
        }

        /// <inheritdoc/>
        /// <summary>
        /// Called when the objects copied to the clipboard has been pasted.
        /// </summary>
        /// <param name="pastedObjects">The pasted objects.</param>
        /// <param name="comeFromSameDocument">if set to <c>true</c> the <paramref name="pastedObjects" /> comes from the same document.</param>
        /// <param name="alreadyPastedTheseObjects">if set to <c>true</c> the objects has been already pasted in other paste operation. That happens when objects are
        /// pasted several times.</param>
        /// <remarks>
        /// This method is called when the paste operation is complete. This enables extenders to orchestrate any operation that must happen after all pasting
        /// operations are done. It means that the pasted object tree is completely built and configured with the top level pasted object set in Parent (inside
        /// property ChildElements, for example). This method will be called be called just before <see cref="BaseDesignerServices.RestoreTransientObjects" />. See
        /// <see cref="ICopyProcessor.OnObjectsPasted(System.Collections.Generic.IList{Infragistics.Models.Data.DataObject},System.Boolean,System.Boolean)" />.
        /// </remarks>
        public void OnObjectsPasted(IList<DataObject> pastedObjects, bool comeFromSameDocument, bool alreadyPastedTheseObjects)
        {
            DataContract.NotNull(pastedObjects, "pastedObjects");

            foreach (var control in pastedObjects.OfType<Control>())
            {
                var boundsControl = BoundsHelper.GetBounds(control, false);

                Panel.BoundsExtensionProperty.Reset(control);
                BoundsHelper.SetBounds(control, boundsControl);
            }
        }

        #endregion

        private bool IsSetHandlerOperation(Operation operation)
        {
            return operation.OperationType == OperationType.Set
                   && _services.SceneEditorServices.IsOperationOverEvent(operation);
        }

        private Bounds SetModelLayerBounds(Bounds bounds, ViewElement elementCopy, ViewElement elementOriginal)
        {
            if (bounds != null && bounds != (Bounds)Panel.BoundsExtensionProperty.GetDefaultValue(elementOriginal))
            {
                System.Windows.Rect boundsOriginal = _services.TreeServices.GetModelBounds(elementOriginal);
                if (boundsOriginal.Width == 0 || boundsOriginal.Height == 0)
                {
                    _services.ToVisual(elementOriginal).UpdateLayout();
                    boundsOriginal = _services.TreeServices.GetModelBounds(elementOriginal);
                }

                if (!boundsOriginal.IsEmpty)
                {
                    bounds = bounds.MoveTo((int)boundsOriginal.Left, (int)boundsOriginal.Top)
                        .ResizeTo((int)boundsOriginal.Width, (int)boundsOriginal.Height);

                    BoundsHelper.SetBounds(elementCopy, bounds);


                    Group elementCopyAsGroup = elementCopy as Group;
                    if (elementCopyAsGroup != null)
                    {
                        Group elementOriginalAsGroup = (Group)(elementOriginal);
                        System.Windows.Rect groupRect = ((IVisualContext)_services.ViewContext).GetElementsRelativeBounds(elementOriginalAsGroup);
                        Bounds groupBounds = Bounds.Create((int)groupRect.X, (int)groupRect.Y, (int)groupRect.Width, (int)groupRect.Height);
                        foreach (Control child in elementCopyAsGroup.Children)
                        {
                            Bounds childBounds = BoundsHelper.GetBounds(child);
                            BoundsHelper.SetBounds(child, childBounds.Move(-groupBounds.Left, -groupBounds.Top));
                        }
                    }
                }
            }

            return bounds;
        }

        private void SetModelAutoSizeBounds(Bounds bounds, ViewElement elementCopy, ViewElement elementOriginal)
        {
            if (bounds != null)
            {
                if (bounds.AutoWidth || bounds.AutoHeight)
                {
                    System.Windows.FrameworkElement visualOriginal = _services.ToVisual(elementOriginal) as System.Windows.FrameworkElement;
                    if (visualOriginal != null)
                    {
                        BoundsHelper.SetBounds(elementCopy,
                            Bounds.Create(bounds.Left, bounds.Top,
                                bounds.AutoWidth ? (int)visualOriginal.ActualWidth : bounds.Width,
                                bounds.AutoHeight ? (int)visualOriginal.ActualHeight : bounds.Height,
                                0, int.MaxValue, 0, int.MaxValue, bounds.AutoWidth, bounds.AutoHeight));
                    }
                }
            }
        }

        private class TemplateCloneWriter : MappingCloneWriter
        {
            #region Overrides of CloneWriter
            // The IsEventCommand evaluation would not be necessary anymore if the EventCommand attribute were replaced with the replace mode attribute.
            protected override bool IgnoreProperty(DataProperty property)
            {
                return base.IgnoreProperty(property) || property.IsEventCommand;
            }
            #endregion
        }

        private bool tf(Customization customization)
        {
            return !IsSetHandlerOperation(customization);
        }
    }

    [GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
    public static class ViewCopyPasteProcessorsInternals
    {
        public static string GetTemplateId(DataObject obj)
        {
            return (string) TemplateIdExtensionProperty.GetValue(obj);
        }

        public static void SetTemplateId(DataObject obj, string value)
        {
            TemplateIdExtensionProperty.SetValue(obj, value);
        }

        public static string GetScope(DataObject obj)
        {
            return (string) ScopeExtensionProperty.GetValue(obj);
        }

        public static void SetScope(DataObject obj, string value)
        {
            ScopeExtensionProperty.SetValue(obj, value);
        }

        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Documents.Views.Services",
            "ViewCopyPasteProcessorsInternals", DataTypeKind.CompositeType,
            typeof (ViewCopyPasteProcessorsInternals), typeof (DataObject), null, DataObjectImpl.ThrowCreateInstanceNotSupported, LoadTypeMembers, null);

        private static void LoadTypeMembers(DataType type, DataCollection<DataMember> collection)
        {
            collection.Capacity = 2;
            collection.Add(TemplateIdExtensionProperty);
            collection.Add(ScopeExtensionProperty);
        }

        public static readonly DataProperty TemplateIdExtensionProperty = DataProperty.Create(DataTypeInstance, "TemplateId",
            typeof (string), string.Empty, DataPropertyFlags.ExtensionProperty);

        public static readonly DataProperty ScopeExtensionProperty =
            DataProperty.Create(DataTypeInstance, "Scope", typeof (string), string.Empty,
                DataPropertyFlags.ExtensionProperty);
    }
}

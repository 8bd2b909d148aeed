/*
 * Variant of the auto-size action for images, offered only when the image has a source path with a
 * non-empty full name, and labelled as resetting the image size. When the visual is a custom image
 * with known original pixel width and height, Execute applies auto-size bounds itself; otherwise
 * it defers to the base action. A change of the source path triggers a reload instead of the base
 * bounds handling.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using System;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class AutoSizeEditorImageAction : AutoSizeEditorAction
    {
        public AutoSizeEditorImageAction(ViewDesignerServices services)
            : base(services)
        {
        }

        public override void Execute(bool insideTransaction)
        {
            // ToVisual maps the model to its visual. Anything other than a CustomImage, or one
            // missing either original pixel size, falls through to the base path.
            var customImage = this.Services.ToVisual(Model) as CustomImage;
            if (customImage != null && customImage.OriginalPixelHeight != null && customImage.OriginalPixelWidth != null)
            {
                Action action = null;

                var action1 = action ?? (action = () =>
                {
                    Bounds bounds = BoundsHelper.GetBounds(Model);
                    BoundsHelper.SetBounds(Model, Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
                });

                if (!insideTransaction)
                {
                    Services.ExecuteInsideTransaction(SR.AutoSize, action1);
                }
                else
                {
                    action1.Invoke();
                }
            }
            else
            {
                base.Execute(insideTransaction);
            }
        }

    	protected override bool OnLoading(DataObject model, System.Action<Controls.Design.EditorAction> reloadActionCallback)
        {
            // The base call stores the model and subscribes to it first, so Model is already set
            // when its path is read below.
            var res = base.OnLoading(model, reloadActionCallback);
            var path = ((Image)(object)Model).SourcePath;
            if (!res || path == null || path.FullName == string.Empty)
            {
                return false;
            }
            Description = SR.ResetImageSize;

            return true;
        }

        protected override void ModelOnPropertyChanged(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {
            // A new source path can change whether the action applies, so the host is asked to
            // reload it when a callback exists.
            if (dataPropertyChangedEventArgs.Property == Image.SourcePathProperty)
            {
                if (Reload != null)
                    Reload(this);
            }
            else
            {
                base.ModelOnPropertyChanged(sender, dataPropertyChangedEventArgs);
            }
        }
    }
}

/*
 * Resets an image element to its natural size. It sets the bounds to auto-size at the current
 * top-left corner and sets the device pixel ratio back to 1.0, all in one transaction. The lazily
 * fetched visual counterpart decides whether this works: when it has no known original pixel size,
 * execution falls back to the base auto-size behaviour. OnLoading offers the action only for an
 * image with a non-empty source path that is not already auto-sized at ratio 1.0. Changes to the
 * source path or pixel ratio trigger a reload so that visibility stays current.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Services.Actions
{
    public class AutoSizeEditorImageAction : AutoSizeEditorAction
    {
        /// <summary>
        /// Cache for the visual counterpart of Model, filled on first use by VisualImage.
        /// </summary>
        private CustomImage _customImage;
        private readonly ViewDesignerServices _services;

        public AutoSizeEditorImageAction(ViewDesignerServices services) : base(services)
        {
            _services = services;
        }

        protected CustomImage VisualImage
        {
            get
            {
                // The result is cached only when it is non-null. If the visual is not a
                // CustomImage, the cast yields null and the lookup runs again on the next access.
                return (_customImage ?? (_customImage = this.Services.ToVisual(this.Model) as CustomImage));
            }
        }

        public override void Execute(bool insideTransaction)
        {
            // Both original pixel dimensions must be known for the image-specific reset; otherwise
            // the base action handles the request.
            if (VisualImage != null && VisualImage.OriginalPixelHeight != null && VisualImage.OriginalPixelWidth != null)
            {
                Action action = () =>
                {
                    Bounds bounds = this.Model.GetBounds();

                    // Zero width and height with auto-size keep the position only. For example, an
                    // image at (40, 60) sized 200x150 becomes auto-sized at (40, 60).
                    this.Model.SetBounds(Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));

                    Image img = (Image) this.Model;

                    // Auto bounds plus ratio 1.0 is exactly the state that OnLoading treats as
                    // already done, so the action hides after running.
                    img.DevicePixelRatio = 1.0;
                };
                
                // A transaction is opened only when the caller is not already inside one, which
                // avoids nesting.
                if (!insideTransaction)
                {
                    Services.ExecuteInsideTransaction(SR.AutoSize, action);
                }
                else
                {
                    action();
                }
            }
            else
            {
                base.Execute(insideTransaction);            
            }
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            base.OnLoading(model, reloadActionCallback);

            DocRef path = ((Image)this.Model).SourcePath;
            var bounds = model.GetBounds();
            var image = (Image) model;
            // Already auto-sized means both axes are auto and the ratio is exactly 1.0; anything
            // else still leaves something to reset.
            bool isAutoSized = bounds.AutoWidth && bounds.AutoHeight && image.DevicePixelRatio == 1.0;
            // The action is hidden when there is nothing to reset or the image has no source file
            // to size from.
            if (isAutoSized || path == null || path.FullName == string.Empty)
                return false;

            Description = SR.ResetImageSize;
            Tooltip = SR.ResetImageSizeTooltip;

            return true;
        }

        protected override void ModelOnPropertyChanged(object sender, DataPropertyChangedEventArgs dataPropertyChangedEventArgs)
        {
            // These two properties decide whether OnLoading offers the action, so they trigger a
            // reload instead of the base handling.
            if (dataPropertyChangedEventArgs.Property == Image.SourcePathProperty ||
                dataPropertyChangedEventArgs.Property == Image.DevicePixelRatioProperty)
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

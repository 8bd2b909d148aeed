/*
 * Auto-sizes an image and sets its device pixel ratio to that of the current device for the root
 * viewport. It is offered only on iOS pages and only when the image is not already in that state.
 * Unlike the base action, Execute does nothing when the visual image has no known original pixel
 * size. The tooltip shows the ratio as a whole percentage.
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
    public class SizeToDeviceImageAction : AutoSizeEditorImageAction
    {
        private readonly ViewDesignerServices _services;

        public SizeToDeviceImageAction(ViewDesignerServices services) : base(services)
        {
            _services = services;
        }
       
        public override void Execute(bool insideTransaction)
        {
            // There is no fallback to the base behaviour here: without original pixel dimensions
            // the call does nothing.
            if (VisualImage != null && VisualImage.OriginalPixelHeight != null && VisualImage.OriginalPixelWidth != null)
            {
                Action action = () =>
                {
                    Bounds bounds = this.Model.GetBounds();

                    this.Model.SetBounds(Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));

                    Image img = (Image) this.Model;

                    // The ratio is read when the action runs, so it follows whichever device and
                    // viewport are current at that moment.
                    img.DevicePixelRatio = _services.View.CurrentDevice.GetDevicePixelRatioForViewport(Services.RootModelViewport);
                };

                if (!insideTransaction)
                {
                    Services.ExecuteInsideTransaction(SR.AutoSize, action);
                }
                else
                {
                    action();
                }
            }
        }

        protected override bool OnLoading(DataObject model, Action<EditorAction> reloadActionCallback)
        {
            // The base call also sets description and tooltip; both are overwritten below when the
            // action is offered.
            base.OnLoading(model, reloadActionCallback);

            var sizeForDeviceBounds = model.GetBounds();
            var image = (Image) model;
            var devicePixelRatio = image.DevicePixelRatio;
            // This mirrors the base check but compares against the device ratio. For example, on a
            // device ratio of 2.0, an auto-sized image at ratio 2.0 hides the action, while one at
            // 1.0 shows it.
            bool isAutoSized = sizeForDeviceBounds.AutoWidth && sizeForDeviceBounds.AutoHeight && devicePixelRatio == _services.View.CurrentDevice.GetDevicePixelRatioForViewport(Services.RootModelViewport);
            DocRef path = ((Image)this.Model).SourcePath;

            if (isAutoSized || path == null || path.FullName == string.Empty)
                return false;

            // Outside an iOS page, or with no current page, the action is never offered.
            if (_services.CurrentPage == null || !Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(_services.CurrentPage.Device.Id))
            {
                return false;
            }

            var ratio = _services.View.CurrentDevice.GetDevicePixelRatioForViewport(Services.RootModelViewport);

            Description = SR.SizeForDevice;
            // The ratio becomes a percentage truncated to an integer: 2.0 gives 200, and 2.625
            // gives 262.
            Tooltip = SR.SizeForDeviceTooltip((int)(100 * ratio));

            return true;
        }
    }
}

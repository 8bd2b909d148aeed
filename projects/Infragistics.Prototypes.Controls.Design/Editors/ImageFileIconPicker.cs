/*
 * Picks an icon through an IconSelector window instead of from disk, reusing one selector through
 * a weak reference while it is still alive. PickImage stores the callback, subscribes to the
 * selector's Closed event and shows the selector. When the selector closes, the handler
 * unsubscribes. For a cancelled pick it raises only PickerClosed; otherwise it passes SelectedIcon
 * to the callback, then to ImageSelected, then raises PickerClosed. Picking multiple icons throws
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class ImageFileIconPicker : ImageFilePicker<Icon>
    {
        private WeakReference _selectorReference;
        private Action<Icon> _imageSelectedCallback;

        public sealed override void PickImage()
        {
            PickImage(null, null);
        }

        public override void PickImage(Icon currentControl, Action<Icon> imageSelectedCallback)
        {
            // Overwritten on each call, so only the most recent caller's callback is invoked.
            _imageSelectedCallback = imageSelectedCallback;

            IconSelector selector;
            if (_selectorReference == null || (selector = _selectorReference.Target as IconSelector) == null)
            {
                selector = new IconSelector();
                _selectorReference = new WeakReference(selector);
            }

            // Subscribed on every Show and removed in SelectorOnClosed, so repeated picks with a
            // reused selector do not stack handlers.
            selector.Closed += SelectorOnClosed;
            selector.Show(currentControl);
        }

        public override void PickImages(Icon currentControl, Action<List<Icon>> imagesSelectedCallback)
        {
            throw new NotSupportedException();   
        }

        private void SelectorOnClosed(object sender, EventArgs e)
        {
            var selector = (IconSelector)sender;

            selector.Closed -= SelectorOnClosed;

            // It has being closed by cancelling.
            if (selector.SelectedIconViewModel == null)
            {
                RaisePickerClosed();
                return;
            }

            if (_imageSelectedCallback != null)
            {
                _imageSelectedCallback(selector.SelectedIcon);
            }

            RaiseImageSelected(selector.SelectedIcon);

            RaisePickerClosed();
        }
    }
}

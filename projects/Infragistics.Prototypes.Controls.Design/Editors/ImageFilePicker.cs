using System;
using System.Collections.Generic;
using System.IO;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public abstract class ImageFilePicker<T>
    {
        public abstract void PickImage();
        public abstract void PickImage(T currentControl, Action<T> imageSelectedCallback);
        public abstract void PickImages(T currentControl, Action<List<T>> imagesSelectedCallback);

        /// <summary>
        /// Reads the whole stream in one Read call and closes it. Lengths above int.MaxValue
        /// overflow the cast.
        /// </summary>
        protected static byte[] ConvertStreamToByteArray(Stream stream)
        {
            var length = (int)stream.Length;

            var source = new byte[length];

            // Read the stream to the byte array.
            stream.Read(source, 0, length);

            // Close the stream.
            stream.Close();

            return source;
        }

        /// <summary>
        /// Occurs when an image file is selected.
        /// </summary>
        public event EventHandler<ImageSelectedEventArgs<T>> ImageSelected;

        protected void RaiseImageSelected(T outputFile)
        {
            if (ImageSelected != null)
                ImageSelected(this, new ImageSelectedEventArgs<T>(outputFile));
        }

        /// <summary>
        /// Occurs when the picker is closed.
        /// </summary>
        public event EventHandler PickerClosed;

        protected void RaisePickerClosed()
        {
            // PickerClosed passes null event args, not EventArgs.Empty.
            if (PickerClosed != null)
                PickerClosed(this, null);
        }
    }
}

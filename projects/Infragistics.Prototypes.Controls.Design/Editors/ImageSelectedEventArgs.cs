/*
 * Carries the picked image, of whatever type the picker handles, to ImageSelected handlers.
 */
using System;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class ImageSelectedEventArgs<T> : EventArgs
    {
        public ImageSelectedEventArgs(T image)
        {
            Image = image;
        }

        public T Image { get; private set; }
    }
}

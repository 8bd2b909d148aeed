/*
 * Lets the user pick a PNG or JPEG file and stores the file's contents as a byte array property
 * value. OnApplyTemplate must run first to find the browse button and the name text block. Each
 * click opens a single-file dialog, shows the chosen file's name and reports the bytes through
 * InvokePropertyChanged.
 */
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using System;
using System.Windows.Controls;
using System.IO;
using System.Windows;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class ImageEditor : PropertyEditorControl
    {
        TextBlock _imageName;

        Button _browseButton;

        public ImageEditor()
        {
            this.DefaultStyleKey = typeof(ImageEditor);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _browseButton = GetTemplateChild("browseButton") as Button;
            _imageName = GetTemplateChild("imageName") as TextBlock;

            _browseButton.Click += BrowseButtonClick;
        }

        public override Type GetControlExpectedType()
        {
            return typeof(byte[]);
        }

        /// <summary>
        /// Sizes the buffer from stream.Length, fills it with one Read call and closes the stream
        /// before returning.
        /// </summary>
        private static byte[] ConvertStreamToByteArray(Stream stream)
        {
            int length = (int)stream.Length;
            byte[] buffer = new byte[length];
            stream.Read(buffer, 0, length);
            stream.Close();

            return buffer;
        }

        private void BrowseButtonClick(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog()
            {
                Filter = "Image Files (.png; *.jpg; *.jpeg)|*.png;*.jpg;*.jpeg",
                Multiselect = false
            };

            var result = dialog.ShowDialog();

            // A null result and a false result both mean the dialog was dismissed, so the value
            // and the shown name stay unchanged.
            if (!result.HasValue || result.HasValue && !result.Value)
                return;

            var file   = dialog.File;

            var fileStream = file.OpenRead();
            this._imageName.Text = dialog.File.Name;
            var imageInByteArray = ConvertStreamToByteArray(fileStream);

            this.InvokePropertyChanged(imageInByteArray);
            fileStream.Close();
        }
    }
}

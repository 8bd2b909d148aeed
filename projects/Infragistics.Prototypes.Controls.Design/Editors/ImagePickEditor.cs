/*
 * A property editor that lets the user pick or clear an image reference for a property whose
 * expected value is a DocRef. The pick and remove buttons found in the template each wrap their
 * value change between RaiseBeginEdit and RaiseEndEdit. The visual state is refreshed on three
 * triggers: when the template is applied, when the value changes, and when the CustomImage given
 * to the constructor raises SourceChanged. The image selector is created once the template is
 * applied, using the same environment services.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.Injection;
using Infragistics.Prototypes.Model;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    [TemplateVisualState(Name = "NoImageSelected", GroupName = "ImageSelectedStates")]
    [TemplateVisualState(Name = "ImageSelected", GroupName = "ImageSelectedStates")]
    public class ImagePickEditor : PropertyEditorControl
    {
        /// <summary>
        /// This editable property is always browsable, and IsNotSetValue returns false for every
        /// value, so no value, null included, is treated as unset.
        /// </summary>
        public class ImageSourceEditableProperty : EditableProperty
        {
            public ImageSourceEditableProperty()
            {
                IsBrowsable = true;
            }

            public override bool IsNotSetValue(object value)
            {
                return false;
            }
		}

        Button _removeButton;
        Button _pickButton;
        TextBlock _imageName;
        ImageSelector _imagePicker;

        IEnvironmentServices _environmentServices;
        CustomImage _customImage;

        public ImagePickEditor(IEnvironmentServices environmentServices, CustomImage customImage)
        {
            DefaultStyleKey = typeof(ImagePickEditor);
            _environmentServices = environmentServices;
            _customImage = customImage;
            // Subscribing here means a change to the image's source, and not only to Value,
            // refreshes the Valid and Invalid states.
            _customImage.SourceChanged += new EventHandler<EventArgs>(ImageSourceChanged);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _removeButton = GetTemplateChild("RemoveButton") as Button;
            if (_removeButton != null)
            {
                _removeButton.Click += RemoveButtonClick;
            }

            _pickButton = GetTemplateChild("PickButton") as Button;
            if (_pickButton != null)
            {
                _pickButton.Click += PickButtonClick;
            }

            _imageName = GetTemplateChild("ImageName") as TextBlock;

            UpdateVisualState();

            _imagePicker = new ImageSelector(_environmentServices, true);
        }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            UpdateVisualState();
        }

        /// <summary>
        /// A missing DocRef, or one without a Source, shows NoImageSelected and forces Valid.
        /// Otherwise ImageSelected is shown, and the CustomImage's ValidSource chooses between
        /// Invalid and Valid. No state change is animated.
        /// </summary>
        private void UpdateVisualState()
        {
            var docRef = Value as DocRef;
            if (docRef == null || docRef.Source == null)
            {
                VisualStateManager.GoToState(this, "Valid", false);
                VisualStateManager.GoToState(this, "NoImageSelected", false);
            }
            else
            {
                VisualStateManager.GoToState(this, "ImageSelected", false);

                if (!_customImage.ValidSource)
                {
                    VisualStateManager.GoToState(this, "Invalid", false);
                }
                else
                {
                    VisualStateManager.GoToState(this, "Valid", false);
                }
            }
        }

        private void ImageSourceChanged(object sender, EventArgs e)
        {
            UpdateVisualState();
        }

        /// <summary>
        /// Left empty because this editor raises its edit notifications itself, in the button
        /// handlers.
        /// </summary>
        protected override void ConfigureEditEvents()
        {
        }

        void PickButtonClick(object sender, RoutedEventArgs e)
        {
            // The callback turns the Name of the selector's result into a DocRef through
            // Project.GetImageDocRef and commits it as a single edit. It then shows ImageSelected
            // directly.
            this._imagePicker.SelectImage(
                rf =>
                {
                    RaiseBeginEdit();
                    InvokePropertyChanged(Project.GetImageDocRef(rf.Name));
                    RaiseEndEdit();

                    VisualStateManager.GoToState(this, "ImageSelected", false);
                }, null);
        }

        void RemoveButtonClick(object sender, RoutedEventArgs e)
        {
            RaiseBeginEdit();
            // Writing null clears the value, and UpdateVisualState treats null as no image.
            InvokePropertyChanged(null);
            RaiseEndEdit();

            VisualStateManager.GoToState(this, "NoImageSelected", false);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(DocRef);
        }      
    }
}

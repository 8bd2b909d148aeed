/*
 * Reuses the thickness editor's drop-down, four text boxes and sample border to edit a
 * CornerRadius, with typed values capped at 80 through the base constructor. The boxes map to
 * corners: Left to TopLeft, Top to TopRight, Right to BottomRight and Bottom to BottomLeft, both
 * when loading and when building a new value. A uniform radius is shown as its number, and a mixed
 * one is shown as "..." with the radius remembered.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using Color = System.Windows.Media.Color;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    public class RoundingEditor : ThicknessEditor
    {
        /// <summary>
        /// This field is separate from the base class's private field of the same name, and it is
        /// filled only by this class's LoadFromValue.
        /// </summary>
        private CornerRadius? _customValue;

        public RoundingEditor()
            : base(80)
        {
            DefaultStyleKey = typeof(RoundingEditor);
        }

        public override void Activated()
        {
            base.Activated();

            // A one-pixel border gives the sample an outline, so the corner radius shows on it.
            SampleRectangle.BorderThickness = new Thickness(1);
        }

        public override Type GetControlExpectedType()
        {
            return typeof(CornerRadius);
        }

        protected override object GetValueFromItem(double selectedItem)
        {
            return new CornerRadius(selectedItem);
        }

        protected override object GetValueFromContentText()
        {
            if (Content.Text == "...")
            {
                return !_customValue.HasValue ? DataPropertyEditor.NotSetValue : _customValue.Value;
            }

            double parsedValue;
            if (double.TryParse(Content.Text, out parsedValue))
            {
                return new CornerRadius(parsedValue);
            }

            return DataPropertyEditor.NotSetValue;
        }

        protected override object GetNewValue()
        {
            double leftValue;
            double.TryParse(string.IsNullOrEmpty(LeftValue.Text) ? "0" : LeftValue.Text, out leftValue);
            double topValue;
            double.TryParse(string.IsNullOrEmpty(TopValue.Text) ? "0" : TopValue.Text, out topValue);

            double rightValue;
            double.TryParse(string.IsNullOrEmpty(RightValue.Text) ? "0" : RightValue.Text, out rightValue);

            double bottomValue;
            double.TryParse(string.IsNullOrEmpty(BottomValue.Text) ? "0" : BottomValue.Text, out bottomValue);

            // Arguments follow CornerRadius's order of TopLeft, TopRight, BottomRight and
            // BottomLeft, so boxes reading 5, 0, 5, 0 round only the top-left and bottom-right
            // corners. An empty box or one that fails to parse counts as 0.
            return new CornerRadius(leftValue, topValue, rightValue, bottomValue);
        }


        protected override void LoadFromValue()
        {
            CornerRadius getValue;
            if (Value == null)
            {
                getValue = new CornerRadius(0);
                Content.Text = "...";
                _customValue = null;
            }
            else
            {
                getValue = (CornerRadius)Value;
                // The number is shown only when all four corners are equal, so CornerRadius(4)
                // displays "4" while (4,4,0,0) displays "..." and is stored for
                // GetValueFromContentText.
                if (getValue.TopLeft == getValue.TopRight && getValue.TopRight == getValue.BottomRight && getValue.BottomRight == getValue.BottomLeft)
                {
                    Content.Text = getValue.TopLeft.ToString(CultureInfo.CurrentCulture);
                }
                else
                {
                    Content.Text = "...";
                    _customValue = getValue;
                }
            }

            LeftValue.Text = getValue.TopLeft.ToString(CultureInfo.CurrentCulture);
            TopValue.Text = getValue.TopRight.ToString(CultureInfo.CurrentCulture);
            RightValue.Text = getValue.BottomRight.ToString(CultureInfo.CurrentCulture);
            BottomValue.Text = getValue.BottomLeft.ToString(CultureInfo.CurrentCulture);
            SampleRectangle.CornerRadius = getValue;
        }

        protected override void ProcessSample(object newValue)
        {
            // The preview shows the radius on the sample instead of setting its BorderThickness as
            // the base does.
            SampleRectangle.CornerRadius = (CornerRadius)newValue;
        }
    }
}

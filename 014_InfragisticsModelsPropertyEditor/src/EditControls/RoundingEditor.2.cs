/*
 * Reuses ThicknessEditor's popup, preset list and four side boxes to edit a CornerRadius, capped
 * at 80 through the base constructor. The overrides swap each Thickness step for its CornerRadius
 * counterpart. Presets become uniform radii, the side boxes map in order to TopLeft, TopRight,
 * BottomRight and BottomLeft, and the sample border shows corners instead of edges.
 */
using System.Globalization;
using System.Windows;

namespace Infragistics.Models.PropertyEditor.EditControls
{
    /// <summary>
    /// Property editor for the corner radius.
    /// </summary>
    public class RoundingEditor : ThicknessEditor
    {
        #region Members
        private CornerRadius _customValue;
        #endregion

        #region Construction
        public RoundingEditor() : base(80)
        {
            this.DefaultStyleKey = typeof(RoundingEditor);
        }
        #endregion

        #region Public overridden methods
        public override void Activated()
        {
            base.Activated();
            // Gives the sample a one-unit border so its rounded corners stay visible.
            SampleRectangle.BorderThickness = new Thickness(1);
        }
        #endregion

        #region Protected and private methods
        protected override object GetValueFromItem(double selectedItem)
        {
            return new CornerRadius(selectedItem);
        }

        protected override object GetValueFromContentText()
        {
            // "..." marks a non-uniform radius and returns the stored one; any other label must
            // parse as an invariant-culture number and becomes a uniform radius.
            return Content.Text == "..." ? this._customValue : new CornerRadius(double.Parse(Content.Text, CultureInfo.InvariantCulture));
        }

        protected override object GetNewValue()
        {
            // Empty boxes count as 0; Left, Top, Right and Bottom feed TopLeft, TopRight,
            // BottomRight and BottomLeft in that order.
            var newValue = new CornerRadius(
                double.Parse(string.IsNullOrEmpty(LeftValue.Text) ? "0" : LeftValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(TopValue.Text) ? "0" : TopValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(RightValue.Text) ? "0" : RightValue.Text, CultureInfo.InvariantCulture),
                double.Parse(string.IsNullOrEmpty(BottomValue.Text) ? "0" : BottomValue.Text, CultureInfo.InvariantCulture));
            return newValue;
        }

        protected override void LoadFromValue()
        {
            // A null Value fills the boxes with 1 but still labels "...". Example: radius 4 on all
            // corners shows "4"; (4, 0, 4, 0) shows "..." and is kept for GetValueFromContentText.
            var value = Value != null ? (CornerRadius) this.Value : new CornerRadius(1);

            if (value.TopLeft == value.TopRight && value.TopRight == value.BottomRight
                && value.BottomRight == value.BottomLeft)
            {
                Content.Text = value.TopLeft.ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                Content.Text = "...";
                _customValue = value;
            }
            if (Value == null)
            {
                Content.Text = "...";
            }

            LeftValue.Text = value.TopLeft.ToString(CultureInfo.InvariantCulture);
            TopValue.Text = value.TopRight.ToString(CultureInfo.InvariantCulture);
            RightValue.Text = value.BottomRight.ToString(CultureInfo.InvariantCulture);
            BottomValue.Text = value.BottomLeft.ToString(CultureInfo.InvariantCulture);
            SampleRectangle.CornerRadius = value;
        }

        protected override void ProcessSample(object newValue)
        {
            SampleRectangle.CornerRadius = (CornerRadius)newValue;
        }
        #endregion
    }
}

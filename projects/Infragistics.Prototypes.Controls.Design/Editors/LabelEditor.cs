using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Controls.Design.Editors
{
    public class LabelEditor : TextElementBasedEditor
    {
		private readonly Model.Views.Controls.Label _label;

		/// <summary>
		/// Edits the label's text over <paramref name="ownerControl"/>, in place of the first TextBlock found in
		/// <paramref name="textVisual"/>.
		/// </summary>
		public LabelEditor(Model.Views.Controls.Label label, UIElement ownerControl, UIElement textVisual)
			: base(() => new TextBlockElement(textVisual.FindVisualChildByType<System.Windows.Controls.TextBlock>()), ownerControl, label.Text)
		{
			_label = label;
		}

		#region Base class overrides

		protected override void UpdateValueOnVisualElement()
		{
			EditedText.Text = Value;
		}

		protected override void PropagateValueToModel()
		{
			// Hack to force model to invalidate something. Otherwise after undo/redo the visual is not populated.
			_label.Text = "Dummy";
			_label.Text = Value;
		}

		protected override int GetTextBoxPadding()
		{
			// Text has some padding, so we need to adjust.
			if (!_label.Bounds.AutoWidth)
				return 1;

			return base.GetTextBoxPadding();
		}

		protected override double GetTextActualWidth()
		{
			return ((FrameworkElement)OwnerControl).ActualWidth;
		}

		protected override void OnBeginEdit()
		{
			// Subscribed only while editing and removed in OnEndEdit, so style changes on the
			// label are copied to the edit box during the edit only.
			_label.PropertyChanged += LabelPropertyChanged;
		}

		protected override void OnEndEdit()
		{
			_label.PropertyChanged -= LabelPropertyChanged;
		}

		#endregion

		#region Private methods

		private void LabelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
		{
			this.CloneStyleToEditTextBox();
		}
		#endregion
    }
}

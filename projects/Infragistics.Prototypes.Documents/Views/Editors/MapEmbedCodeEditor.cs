/*
 * Text editor for map embed code. It reports each assigned value to analytics and, as the text
 * changes, moves to the visual state Valid, Invalid or Empty. The check uses
 * MapControl.IsGoogleMapEmbedCode, and the state change is queued on the dispatcher.
 */
namespace Infragistics.Prototypes.Documents.Views.Editors
{
    using System.Windows;
    using System.Windows.Controls;
    using Infragistics.Models.PropertyEditor.EditControls;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Services.Analytics;

    using Infragistics.Prototypes.Services.UrlThumbnail;

    public class MapEmbedCodeEditor : TextEditor
    {
        private IUrlThumbnailServices _urlThumbServices;

        public MapEmbedCodeEditor(IUrlThumbnailServices urlThumbServices)
        {  
            this._urlThumbServices = urlThumbServices;
        }

        protected override void ValueChanged()
        {
            base.ValueChanged();
            // A value that isn't a string becomes null and so shows as Empty.
            var text = this.Value as string;            
            this.UpdateMapInfo(text);
        }

        public override void SetPropertyValue(object obj, object value)
        {
            base.SetPropertyValue(obj, value);
            // Each value that is set is tracked, with its text as the label.
            AnalyticsTracker.TrackWithCustomLabel(AnalyticsTracker.CViewDesigner, AnalyticsTracker.AMapEmbedded, value.ToString());
        }

        private void UpdateMapInfo(string embedCode)
        {
            // Null and empty text both go to Empty. Any other text is Valid only if it passes the
            // embed code check.
            if (!string.IsNullOrEmpty(embedCode))
            {
                if (MapControl.IsGoogleMapEmbedCode(embedCode))
                {
                    this.GoToVisualState("Valid");
                }
                else
                {
                    this.GoToVisualState("Invalid");
                }
            }
            else
            {
                this.GoToVisualState("Empty");
            }
        }

        private void GoToVisualState(string state)
        {
            // Queued on the dispatcher, so the state changes after the current work, and rapid
            // edits apply their states in order.
            Deployment.Current.Dispatcher.BeginInvoke(() => VisualStateManager.GoToState(this, state, true));
        }
    }
}

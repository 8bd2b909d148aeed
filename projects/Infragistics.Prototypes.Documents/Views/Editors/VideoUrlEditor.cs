using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Models.PropertyEditor.EditControls;
using Infragistics.Models.PropertyEditor.PropertyAttributes;
using Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor;
using System.Windows.Controls;
using Infragistics.Prototypes.Services.UrlThumbnail;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Editors
{
    /// <summary>
    /// Editor to define the url to a video that can be embedded to an ImageVideo.
    /// </summary>
    public class VideoUrlEditor : TextEditor
    {
        /// <summary>
        /// Lookup service that checks whether a typed url points to a video. It is supplied by the
        /// constructor.
        /// </summary>
        private IUrlThumbnailServices _urlThumbServices;

        #region Constructors
        public VideoUrlEditor(IUrlThumbnailServices urlThumbServices)
        {
            _urlThumbServices = urlThumbServices;

        }
        #endregion

        #region EditablePropertyItem class

        /// <summary>
        /// Exposes VideoPlayer.VideoUrl to the property grid as a string. Editing it opens a
        /// VideoUrlEditor.
        /// </summary>
        public class VideoUrlEditableProperty : EditablePropertyWithServices
        {
            public const string PropertyName = "VideoUrlEditableProperty";

            #region Constructor
            /// <summary>
            /// Initializes a new instance of the <see cref="VideoUrlEditableProperty"/> class.
            /// </summary>
            public VideoUrlEditableProperty()
            {
                this.Editor = new EditorAttribute(typeof(VideoUrlEditor));
            }
            #endregion 

            #region Properties

            /// <summary>
            /// It should be true because it is going to add the PlayingState and Thumbnail as a composite change
            /// </summary>
            public override bool UpdatesMultipleProperties
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Gets the name of the property.
            /// <see>Infragistics.Models.PropertyEditor.IEditableProperty</see>
            /// </summary>
            /// <value>The name of the property.</value>
            public override string Name
            {
                get { return PropertyName; }
            }

            /// <summary>
            /// Type that this property returns or that this takes over.
            /// <see>Infragistics.Models.PropertyEditor.IEditableProperty</see>
            /// </summary>
            /// <value></value>
            public override Type PropertyType
            {
                get { return typeof(String); }
            }
            #endregion

            #region methods
            /// <summary>
            /// Gets the video url of the video player.
            /// <see>Infragistics.Models.PropertyEditor.IEditableProperty</see>
            /// </summary>
            /// <param name="obj">The obj.</param>
            /// <returns></returns>
            public override object GetValue(object obj)
            {
                // Objects that are not a VideoPlayer read as null instead of throwing.
                var player = obj as VideoPlayer;
                if (player == null)
                {
                    return null; 
                }

                return player.VideoUrl;

            }

            /// <summary>
            /// Sets the video url of the video player and updates its bounds.
            /// <see>Infragistics.Models.PropertyEditor.IEditableProperty</see>
            /// </summary>
            /// <param name="obj">The obj.</param>
            /// <param name="value">The value.</param>
            public override void SetValue(object obj, object value)
            {
                var player = obj as VideoPlayer;
                // Any non-null value is stored through ToString. A null value clears the url.
                var url = value == null ? null : value.ToString();

                if (player != null)
                {
                    player.VideoUrl = url;
                    // Every set is tracked, including one that clears the url.
                    AnalyticsTracker.TrackWithCustomLabel(
                        AnalyticsTracker.CViewDesigner,
                        AnalyticsTracker.AVideoEmbedded,
                        url
                    );

                    // Update bounds
                    Model.Primitives.Bounds bounds = BoundsHelper.GetBounds(player);
                    // Width, height and auto-width are kept. Only the last flag changes, and it
                    // follows whether a url is now set, so clearing the url turns it back off.
                    bounds = bounds.ResizeTo(bounds.Width, bounds.Height, bounds.AutoWidth, !String.IsNullOrEmpty(url));

                    BoundsHelper.SetBounds(player, bounds);
                }
            }

            /// <summary>
            /// Returns the value as is; no conversion is needed.
            /// <see>Infragistics.Models.PropertyEditor.IEditableProperty</see>
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="metadataService">The metadata service.</param>
            /// <returns></returns>
            public override object ConvertFrom(object value, IMetadataService metadataService)
            {
                return value;
            }

            /// <summary>
            /// Determines whether [is defined for] [the specified object].
            /// </summary>
            /// <param name="obj">The object.</param>
            /// <returns>
            /// 	<c>true</c> if [is defined for] [the specified object]; otherwise, <c>false</c>.
            /// </returns>
            public override bool IsDefinedFor(object obj)
            {
                return obj is VideoPlayer;
            }
            #endregion
        }

        #endregion

        #region Dependency Property Fields
        /// <summary>
        /// Identifies the <see cref="ErrorMessage"/> dependency property
        /// </summary>
        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register("ErrorMessage", typeof(string), typeof(VideoUrlEditor), null);
        
        #endregion

        #region text editor

        /// <summary>
        /// Gets or sets the error message shown when the video url is not valid.
        /// </summary>
        public string ErrorMessage
        {
            get { return (string)GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }

        /// <summary>
        /// Every value change runs a new validation of the url.
        /// </summary>
        protected override void ValueChanged()
        {
            base.ValueChanged();
            string url = Value as string;
            this.UpdateVideoInfo(url);
        }
        #endregion text editor

        /// <summary>
        /// A null or empty url shows the Empty state without calling the service. Otherwise the
        /// lookup decides between Valid and Invalid, and a null result counts as invalid. Each path
        /// sets ErrorMessage before it changes state, so the message is in place when Invalid
        /// shows.
        /// </summary>
        private async void UpdateVideoInfo(string url)
        {
            if (!string.IsNullOrEmpty(url))
            {
                try
                {
                    var objInfo = await _urlThumbServices.GetObjectInfoAsync(url);
                    if (objInfo != null && objInfo.IsValidVideo())
                    {
                        GoToVisualState("Valid");
                    }
                    else
                    {
                        this.ErrorMessage = SR.InvalidVideoUrl;
                        GoToVisualState("Invalid");
                    }
                }
                catch
                {
                    this.ErrorMessage = SR.TheVideoInfoCouldntBeObtained;
                    GoToVisualState("Invalid");
                }
            }
            else
            {
                GoToVisualState("Empty");
            }
        }

        private void GoToVisualState(string state)
        {
            // The state change is posted to the UI dispatcher, so this can be called from whatever
            // thread the await resumed on. The change is applied later and uses transitions.
            Deployment.Current.Dispatcher.BeginInvoke(() => VisualStateManager.GoToState(this, state, true));
        }
    }
}

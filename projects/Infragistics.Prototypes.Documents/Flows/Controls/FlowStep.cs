/*
 * A flow-step control that shows a title, a description, view and state names, and either a plain
 * thumbnail or a scene picture with the thumbnail placed inside it. Each dependency property has a
 * static change callback that copies the value into a named part of the control and switches panel
 * visibility, watermarks or visual states. The Scene and Thumbnail callbacks both write to
 * SceneHolder, so the thumbnail reaches the scene in whichever order the two are set. A static
 * scene catalogue, keyed by integer id, is built once from two embedded XML resources: scene
 * definitions and hotspot definitions grouped by device.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml.Linq;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Flows.Controls
{
    [TemplateVisualState(Name = "TextOnly", GroupName = "CommonStates")]
    [TemplateVisualState(Name = "WithThumbnail", GroupName = "CommonStates")]
    public partial class FlowStep : UserControl
    {
        /// <summary>
        /// Changes go to ThumbnailImage every time, and to SceneHolder when a scene id is set or
        /// when the new value is null.
        /// </summary>
        public static readonly DependencyProperty ThumbnailProperty = DependencyProperty.Register(
            "Thumbnail", typeof(ImageSource), typeof(FlowStep), new PropertyMetadata(null, OnThumbnailChanged));

        /// <summary>
        /// Defaults to 300 by 225. This file only resets it, in Reset, to Size.Empty, and it has no
        /// change callback.
        /// </summary>
        public static readonly DependencyProperty ThumbnailResolutionProperty = DependencyProperty.Register(
            "ThumbnailResolution", typeof(Size), typeof(FlowStep), new PropertyMetadata(new Size(300, 225)));

        /// <summary>
        /// The callback shows the missing-image hint only if Thumbnail is null at the moment the
        /// path changes. Setting Thumbnail later does not hide the hint.
        /// </summary>
        public static readonly DependencyProperty ThumbnailPathProperty = DependencyProperty.Register(
            "ThumbnailPath", typeof(DocRef), typeof(FlowStep), new PropertyMetadata(null, OnThumbnailPathChanged));

        public static readonly DependencyProperty DescriptionTextProperty = DependencyProperty.Register(
            "DescriptionText", typeof(string), typeof(FlowStep), new PropertyMetadata(string.Empty, OnDescriptionChanged));
        
        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register(
              "TitleText", typeof(string), typeof(FlowStep), new PropertyMetadata(string.Empty, OnTitleChanged));

        public static readonly DependencyProperty TitleWatermarkProperty = DependencyProperty.Register(
            "TitleWatermark", typeof(string), typeof(FlowStep), new PropertyMetadata(string.Empty, OnTitleWatermarkChanged));
      
        public static readonly DependencyProperty IsCommittedProperty = DependencyProperty.Register(
            "IsCommitted", typeof(bool), typeof(FlowStep), new PropertyMetadata(false, OnIsCommittedChanged));

        public static readonly DependencyProperty IsTransparentProperty = DependencyProperty.Register(
            "IsTransparent", typeof(bool), typeof(FlowStep), new PropertyMetadata(false, OnIsTransparentChanged));

        public static readonly DependencyProperty ViewNameProperty = DependencyProperty.Register(
            "ViewName", typeof(string), typeof(FlowStep), new PropertyMetadata(string.Empty, OnViewNameChanged));

        public static readonly DependencyProperty StateNameProperty = DependencyProperty.Register(
            "StateName", typeof(string), typeof(FlowStep), new PropertyMetadata(string.Empty, OnStateNameChanged));
        
        /// <summary>
        /// Holds a scene id as a string. It must parse as an int, because catalogue lookups use
        /// int.Parse.
        /// </summary>
        public static readonly DependencyProperty SceneProperty = DependencyProperty.Register(
            "Scene", typeof(string), typeof(FlowStep), new PropertyMetadata(null, OnSceneChanged));

        /// <summary>
        /// LoadScenes appends a scene's ImageName attribute to this path to build its full-size
        /// image URI.
        /// </summary>
        private const string ScenesResourcesPath = "/Infragistics.Prototypes.Documents;component/Resources/Scenes/";
        /// <summary>
        /// The same ImageName is appended here for the low-resolution image.
        /// </summary>
        private const string LowResScenesResourcesPath = "/Infragistics.Prototypes.Documents;component/Resources/Scenes/87x65/";
        /// <summary>
        /// Filled during static initialization. A missing resource, bad XML, a non-numeric id or a
        /// duplicate id makes the type fail to initialize.
        /// </summary>
        private static readonly Dictionary<int, Scene> _Scenes = LoadScenes();

        public FlowStep()
        {
            InitializeComponent();
            // Sets the starting state of each of the three state groups, because no property
            // callback runs for default values.
            VisualStateManager.GoToState(this, "NotCommitted", true);
            VisualStateManager.GoToState(this, "NotTransparent", true);
            VisualStateManager.GoToState(this, "NoError", true);
        }

        public string DescriptionText
        {
            // Returns the TextBlock text rather than GetValue. The two match because
            // OnDescriptionChanged copies every new value into Description.
            get { return this.Description.Text; }
            set { SetValue(DescriptionTextProperty, value); }
        }

        public string TitleText
        {
            get { return this.Title.Text; }
            set { SetValue(TitleTextProperty, value); }
        }

        public string ViewName
        {
            get { return this.ViewNameText.Text; }
            set { SetValue(ViewNameProperty, value); }
        }

        public string StateName
        {
            get { return this.StateNameText.Text; }
            set { SetValue(StateNameProperty, value); }
        }

        public ImageSource Thumbnail
        {
            get { return (ImageSource)GetValue(ThumbnailProperty); }
            set
            {
                SetValue(ThumbnailProperty, value);
                // Only this CLR setter returns the control to NoError. A binding or a direct
                // SetValue on ThumbnailProperty does not.
                VisualStateManager.GoToState(this, "NoError", true);
            }
        }

        public Size ThumbnailResolution
        {
            get { return (Size)GetValue(ThumbnailResolutionProperty); }
            set { SetValue(ThumbnailResolutionProperty, value); }
        }

        /// <summary>
        /// A plain CLR property with no change handling. In this file only Reset writes it.
        /// </summary>
        public double ThumbnailRatio { get; set; }

        public DocRef ThumbnailPath
        {
            get { return (DocRef)GetValue(ThumbnailPathProperty); }
            set { SetValue(ThumbnailPathProperty, value); }
        }

        public bool IsCommitted
        {
            get { return (bool)GetValue(IsCommittedProperty); }
            set { SetValue(IsCommittedProperty, value); }
        }

        public bool IsTransparent
        {
            get { return (bool)GetValue(IsTransparentProperty); }
            set { SetValue(IsTransparentProperty, value); }
        }

        public string Scene
        {
            get { return (string)GetValue(SceneProperty); }
            set { SetValue(SceneProperty, value); }
        }

        public static IEnumerable<Scene> GetScenes()
        {
            return _Scenes.Values;
        }

        public static Scene GetScene(string sceneId)
        {
            // Throws FormatException for a non-numeric id and KeyNotFoundException for an unknown
            // one. Call HasScene first.
            return _Scenes[int.Parse(sceneId)];
        }

        public static bool HasScene(string sceneId)
        {
            // Also calls int.Parse, so a non-numeric or null id throws here instead of returning
            // false.
            return _Scenes.ContainsKey(int.Parse(sceneId));
        }

        public void UpdateDesignTimeStyles()
        {
            // The designer style is chosen from the text shown in StateNameText, so
            // OnStateNameChanged calls this after it updates that text.
            ThumbnailImage.Style = !string.IsNullOrEmpty(this.StateNameText.Text)
                ? (Style)this.Resources["ThumbnailImageDesignerStyle"]
                : (Style)this.Resources["ThumbnailImageDesignerStyleForPngs"];
        }

        /// <summary>
        /// Removes all data bound to the flow item, resetting the thumbnail and setting the states to an empty string
        /// </summary>
        public void Reset()
        {
            // Title, description, Scene and the committed and transparent flags are left as they
            // are.
            ViewName = string.Empty;
            StateName = string.Empty;
            // Goes through the CLR setter, so it also moves to NoError, and the null is pushed to
            // SceneHolder as well.
            Thumbnail = null;
            ThumbnailResolution = Size.Empty;
            ThumbnailRatio = 0;
        }

        public bool IsHostPositionOverThumbnail(Point position)
        {
            // Each of these hit tests checks whether the named element itself, not one of its
            // children, lies under the host point.
            return IsHostPositionOver(position, ThumbnailPanel);
        }

        public bool IsHostPositionOverDescription(Point position)
        {
            return IsHostPositionOver(position, Description);
        }

        public bool IsHostPositionOverTitle(Point position)
        {
            return IsHostPositionOver(position, Title);
        }

        public void ShowBrokenLinkError(string viewName = null)
        {
            // A null viewName clears the screen-name text before the error state is shown.
            ErrorTextScreenName.Text = viewName;
            VisualStateManager.GoToState(this, "BrokenLink", true);
        }

        public bool IsInBrokenLinkState()
        {
            // Reads ErrorText's visibility rather than tracking the last state requested.
            return ErrorText.Visibility == Visibility.Visible;
        }

        public void SetDescriptionPanelVisibility(bool visible)
        {
            DescriptionPanel.Visibility = visible
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        private static Dictionary<int, Scene> LoadScenes()
        {
            string scenesDefString;
            // Both resources must be embedded under these manifest names. If either stream is
            // missing, the same InvalidOperationException is thrown.
            using (Stream scenesDefinitionFile = typeof(FlowStep).Assembly.GetManifestResourceStream("Infragistics.Prototypes.Documents.Flows.Resources.Scenes.ScenesDefinition.xml"))
            {
                if (scenesDefinitionFile == null)
                    throw new InvalidOperationException(SR.ScenesResourceFileNotFound);

                using (var reader = new StreamReader(scenesDefinitionFile))
                    scenesDefString = reader.ReadToEnd();                    
            }

            string hotSpotsDefString;
            using (Stream hotSpotDefinitionFile = typeof(FlowStep).Assembly.GetManifestResourceStream("Infragistics.Prototypes.Documents.Flows.Resources.Scenes.HotspotsDefinition.xml"))
            {
                if (hotSpotDefinitionFile == null)
                    throw new InvalidOperationException(SR.ScenesResourceFileNotFound);

                using (var reader = new StreamReader(hotSpotDefinitionFile))
                    hotSpotsDefString = reader.ReadToEnd();                    
            }

            var scenesDef = XDocument.Parse(scenesDefString);
            var hotSpotDef = XDocument.Parse(hotSpotsDefString);

            // Takes Scene elements at any depth. The query is lazy, so parsing happens in the loop
            // below.
            var scenes = from s in scenesDef.Descendants("Scene")
                         select GetSceneFromXmlNode(s, hotSpotDef);

            var result = new Dictionary<int, Scene>();
            foreach (var scene in scenes)
            {
                // Dictionary.Add throws on a repeated id, so scene ids must be unique across the
                // whole definition file.
                result.Add(int.Parse(scene.Id), scene);
            }

            return result;
        }

        private static XElement GetHotSpotDefinition(XContainer hotSpotsDefinition, string device, string hotspotId)
        {
            // Matches on the HotSpot's Id and on its parent element's Name, which must equal the
            // scene's Device. A missing attribute compares as null, so a scene with no HotSpotId
            // matches only a HotSpot that also has no Id.
            return hotSpotsDefinition.Descendants("HotSpot")
                                        .FirstOrDefault(h => (string) h.Attribute("Id") == hotspotId &&
                                                // on the parent there should be the device.
                                             (string)h.Parent.Attribute("Name") == device);
        }

        private static Scene GetSceneFromXmlNode(XElement s, XDocument hotSpotsDefinition)
        {
            XElement hotSpotDefinition = GetHotSpotDefinition(hotSpotsDefinition, (string)s.Attribute("Device"), (string)s.Attribute("HotSpotId"));
                                                 
            Scene result;
            // Category comes from the parent element's Name. Gender is parsed without regard to
            // case, and an unknown value throws. A Character value of "A, B" becomes ["A", "B"].
            var scene = new Scene(true)
                            {
                                Id = (string) s.Attribute("Id"),
                                Name = (string) s.Attribute("Name"),
                                
                                Category = (string) s.Parent.Attribute("Name"),
                                Image = new Uri(ScenesResourcesPath + (string) s.Attribute("ImageName"), UriKind.Relative),
                                ImageLowRes = new Uri(LowResScenesResourcesPath + (string) s.Attribute("ImageName"), UriKind.Relative),
                                Gender = s.Attribute("Gender") != null ? (Gender)Enum.Parse(typeof(Gender), (string)s.Attribute("Gender"), true) : Gender.NoInfo,
                                NumberOfPeople = s.Attribute("People") != null ? (int)s.Attribute("People") : 0,
                                Place = s.Attribute("Place") != null ? (string)s.Attribute("Place") : string.Empty,
                                Characters = s.Attribute("Character") == null
                                                    ? new List<string>()
                                                    : ((string) s.Attribute("Character")).Split(new []{','}).Select(c => c.Trim()).ToList()
            };


            result = scene;

            if (hotSpotDefinition != null)
            {
                    // With a hotspot, the thumbnail size comes from the hotspot and the position
                    // from the scene. An explicit double cast of a missing attribute throws
                    // ArgumentNullException, so such scenes need ThumbnailPositionLeft and
                    // ThumbnailPositionTop.
                    result.ThumbnailWidth = (double) hotSpotDefinition.Attribute("ThumbnailWidth");
                    result.ThumbnailHeight = (double) hotSpotDefinition.Attribute("ThumbnailHeight");
                    
                    result.ThumbnailPositionLeft = (double) s.Attribute("ThumbnailPositionLeft");
                    result.ThumbnailPositionTop = (double) s.Attribute("ThumbnailPositionTop");
            }
            
            if (hotSpotDefinition != null)
            {
                // Only the first Projection and the first Transform under the hotspot are used.
                // Any attribute left out keeps the default of a new PlaneProjection or
                // CompositeTransform.
                var projection = hotSpotDefinition.Descendants("Projection").FirstOrDefault();
                var transform = hotSpotDefinition.Descendants("Transform").FirstOrDefault();
                    
                if (projection != null) 
                {
                    result.Projection = new PlaneProjection();
                    if (projection.Attribute("RotationX") != null) 
                    {
                        result.Projection.RotationX = (double) projection.Attribute("RotationX");
                    }
                    if (projection.Attribute("RotationY") != null) 
                    {
                        result.Projection.RotationY = (double) projection.Attribute("RotationY");
                    }
                    if (projection.Attribute("RotationZ") != null) 
                    {
                        result.Projection.RotationZ = (double) projection.Attribute("RotationZ");
                    }
                }

                if (transform != null) 
                {
                    result.Transform = new CompositeTransform();
                    if (transform.Attribute("Rotation") != null) 
                    {
                        result.Transform.Rotation = (double) transform.Attribute("Rotation");
                    }
                    if (transform.Attribute("ScaleX") != null) 
                    {
                        result.Transform.ScaleX = (double) transform.Attribute("ScaleX");
                    }
                    if (transform.Attribute("ScaleY") != null) 
                    {
                        result.Transform.ScaleY = (double) transform.Attribute("ScaleY");
                    }
                    if (transform.Attribute("SkewX") != null) 
                    {
                        result.Transform.SkewX = (double) transform.Attribute("SkewX");
                    }
                    if (transform.Attribute("SkewY") != null) 
                    {
                        result.Transform.SkewY = (double) transform.Attribute("SkewY");
                    }
                }
            }

            // Built from the scene's own ScaleX and ScaleY, separate from the hotspot Transform.
            // It stays null if both are absent.
            if (s.Attribute("ScaleX") != null || s.Attribute("ScaleY") != null) 
            {
                result.AlternativeTransform = new CompositeTransform();
                if (s.Attribute("ScaleX") != null) 
                {
                    result.AlternativeTransform.ScaleX = (double) s.Attribute("ScaleX");
                }
                if (s.Attribute("ScaleY") != null) 
                {
                    result.AlternativeTransform.ScaleY = (double) s.Attribute("ScaleY");
                }
            }

            // Scene-level values run last, so they override the hotspot. For example, a hotspot
            // ThumbnailWidth of 200 and a scene ThumbnailWidth of 180 give 180.
            if (s.Attribute("ThumbnailWidth") != null)
            {
                result.ThumbnailWidth = (double)s.Attribute("ThumbnailWidth");
            }
            if (s.Attribute("ThumbnailHeight") != null)
            {
                result.ThumbnailHeight = (double)s.Attribute("ThumbnailHeight");
            }
            if (s.Attribute("ThumbnailPositionLeft") != null)
            {
                result.ThumbnailPositionLeft = (double)s.Attribute("ThumbnailPositionLeft");
            }
            if (s.Attribute("ThumbnailPositionTop") != null)
            {
                result.ThumbnailPositionTop = (double)s.Attribute("ThumbnailPositionTop");
            }

            return result;
        }

        private static void OnDescriptionChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            var description = (string)args.NewValue;
            if (item != null)
            {
                item.Description.Text = description;
                // Uses IsNullOrWhiteSpace, but the panel and watermark below use IsNullOrEmpty. A
                // description of only spaces hides the text, keeps the panel visible and hides the
                // watermark.
                item.Description.Visibility = string.IsNullOrWhiteSpace(description)
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                // The panel collapses only when both description and title are empty.
                // OnTitleChanged uses the same rule from the other side.
                item.DescriptionPanel.Visibility = string.IsNullOrEmpty(description) && string.IsNullOrEmpty(item.Title.Text)
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                item.DescriptionWatermark.Visibility = string.IsNullOrEmpty(description)
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        private static void OnSceneChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var sceneId = (string)args.NewValue;
            var item = sender as FlowStep;

            Scene scene;
            // An empty id clears the scene. A non-numeric id throws from HasScene.
            if (string.IsNullOrEmpty(sceneId))
            {
                scene = null;
            }
            else if (HasScene(sceneId))
            {
                scene = GetScene(sceneId);
            }
            else
            {
                scene  = null;
                // Clearing the property calls this handler again with null, which takes the empty
                // branch above.
                item.Scene = null;
            }

            if (scene != null)
            {
                item.SceneHolder.Scene = scene;

                // Copies a thumbnail set before the scene. OnThumbnailChanged handles a thumbnail
                // set after it.
                if (item.Thumbnail != null)
                {
                    item.SceneHolder.Thumbnail = item.Thumbnail;
                }

                // The scene view and the plain thumbnail image are shown one at a time.
                item.SceneHolder.Visibility = Visibility.Visible;
                item.ThumbnailImage.Visibility = Visibility.Collapsed;
            }
            else
            {
                item.SceneHolder.Visibility = Visibility.Collapsed;
                item.ThumbnailImage.Visibility = Visibility.Visible;
            }
        }

        private static void OnThumbnailChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            var newImageSource = (ImageSource)args.NewValue;
            if (item != null)
            {
                item.ThumbnailImage.OriginalSource = newImageSource;

                // Without a scene id, a non-null image goes only to ThumbnailImage, while null
                // clears both.
                if (!string.IsNullOrEmpty(item.Scene) || newImageSource == null)
                {
                    item.SceneHolder.Thumbnail = newImageSource;
                }
            }
        }

        private static void OnThumbnailPathChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            // The hint shows only for a path with a non-empty FullName while no thumbnail is
            // loaded. Otherwise it is hidden.
            if (item != null
                && item.ThumbnailPath != null
                && !string.IsNullOrEmpty(item.ThumbnailPath.FullName)
                && item.Thumbnail == null)
            {
                item.MissingImage.Visibility = Visibility.Visible;
                item.MissingImage.Text = SR.MissingImageHint(item.ThumbnailPath.FullName);
            }
            else
            {
                item.MissingImage.Visibility = Visibility.Collapsed;
            }
        }

        private static void OnTitleChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var title = (string)args.NewValue;
            var item = sender as FlowStep;
            if (item != null)
            {
                item.Title.Text = title;
                item.DescriptionPanel.Visibility =  string.IsNullOrEmpty(title) && string.IsNullOrEmpty(item.Description.Text)
                    ? Visibility.Collapsed
                    : Visibility.Visible;
                item.TitleWatermark.Visibility = string.IsNullOrEmpty(title) 
                    ? Visibility.Visible
                    : Visibility.Collapsed;
            }
        }

        private static void OnViewNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            if (item != null)
            {
                item.ViewNameText.Text = (string)args.NewValue;
                // Picks WithState or WithoutState from the view-name text.
                VisualStateManager.GoToState(item, string.IsNullOrEmpty(item.ViewNameText.Text) ? "WithoutState" : "WithState", true);
            }
        }

        private static void OnStateNameChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            if (item != null)
            {
                item.StateNameText.Text = (string)args.NewValue;
                // Also picks the state from ViewNameText, not from the new state name, and then
                // refreshes the designer style, which depends on StateNameText.
                VisualStateManager.GoToState(item, string.IsNullOrEmpty(item.ViewNameText.Text) ? "WithoutState" : "WithState", true);
                item.UpdateDesignTimeStyles();
            }
        }

        private static void OnTitleWatermarkChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            if (item != null)
            {
                // Sets only the watermark text. Its visibility is controlled by OnTitleChanged.
                item.TitleWatermark.Text = (string)args.NewValue;
            }
        }

        private static void OnIsCommittedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            if (item != null)
            {
                item.UpdateIsCommitted();
            }
        }

        private static void OnIsTransparentChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var item = sender as FlowStep;
            if (item != null)
            {
                item.UpdateIsTransparent();
            }
        }

        private bool IsHostPositionOver(Point position, FrameworkElement targetElement)
        {
            // Returns elements in this control's subtree under the host point. The target counts
            // only if it appears there by reference.
            var hitTestResults = VisualTreeHelper.FindElementsInHostCoordinates(position, this);
            foreach (var result in hitTestResults)
            {
                var fe = result as FrameworkElement;
                if (fe != null && fe == targetElement)
                {
                    return true;
                }
            }

            return false;
        }

        private void UpdateIsCommitted()
        {
            // Applies the state on a later dispatcher pass and reads IsCommitted at that time, so
            // rapid changes end in the latest value.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    VisualStateManager.GoToState(this, this.IsCommitted ? "Committed" : "NotCommitted", true);
                });
        }

        private void UpdateIsTransparent()
        {
            // Deferred in the same way as UpdateIsCommitted, reading IsTransparent when the
            // callback runs.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    VisualStateManager.GoToState(this, this.IsTransparent ? "Transparent" : "NotTransparent", true);
                });
        }
    }
}

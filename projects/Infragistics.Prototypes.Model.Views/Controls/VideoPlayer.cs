using System;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Represents a video playing control.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "Infragistics.Models.Data.Language", "1.0.0.0" )]
    public class VideoPlayer : Infragistics.Prototypes.Model.Views.Control
    {

        #region Type Declarations

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataType"/> instance for the <see cref="VideoPlayer"/> type.
        /// </summary>
        public new static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Prototypes.Model.Views.Controls", "VideoPlayer", Infragistics.Models.Data.DataTypeKind.Custom, typeof( VideoPlayer ), typeof( Infragistics.Prototypes.Model.Views.Control ), null, t => new VideoPlayer(), LoadTypeMembers, null);

        /// <summary>
        /// The <see cref="Infragistics.Models.Data.DataProperty`2"/> instance for the <see cref="VideoUrl" /> property of the <see cref="VideoPlayer"/> type.
        /// </summary>
        /// <seealso cref="VideoUrl" />
        public static readonly Infragistics.Models.Data.DataProperty VideoUrlProperty = Infragistics.Models.Data.DataProperty.Create(DataTypeInstance, "VideoUrl", typeof( string ), string.Empty, Infragistics.Models.Data.DataPropertyFlags.None);
        #endregion // Type Declarations

        #region Member Variables

        private string _videoUrl;
        #endregion // Member Variables

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoPlayer"/> class.
        /// </summary>
        public VideoPlayer()
            : base()
        {
            Initialize();
        }

        static VideoPlayer()
        {
            DataObjectImpl.SetMetadataCapacity(DataTypeInstance, 1);
            var controlDesignMetadata = new ControlDesignMetadata();
            controlDesignMetadata.Width = 200;
            controlDesignMetadata.Height = 150;
            controlDesignMetadata.Index = 6;
            controlDesignMetadata.Category = ControlCategory.Mockups;
            var SearchTermsValue_controlDesignMetadata = controlDesignMetadata.SearchTerms;
            SearchTermsValue_controlDesignMetadata.Capacity = 3;
            SearchTermsValue_controlDesignMetadata.Add("Video");
            SearchTermsValue_controlDesignMetadata.Add("Player");
            SearchTermsValue_controlDesignMetadata.Add("Media");
            controlDesignMetadata.ControlName = "Video Player";
            controlDesignMetadata.HideEnableDisableAllIteractionsAction = true;
            controlDesignMetadata.SupportsResponsive = true;
            DataObjectImpl.AddMetadata(DataTypeInstance, controlDesignMetadata);
        }

        #endregion // Constructors

        #region Properties

        /// <summary>
        /// Gets or sets the video URL.
        /// </summary>
        /// <seealso cref="VideoUrlProperty"/>
        public string VideoUrl
        {
            get { return _videoUrl; }
            set
            {
                if (_videoUrl != value)
                {
                    DataObjectImpl.ValidateStringValue(value, "VideoUrl");
                    DataObjectImpl.SetValue<string>(this, VideoUrlProperty, value, null, ref _videoUrl);
                }
            }
        }
        #endregion // Properties

        #region Methods

        #region Static Methods

        private static void LoadTypeMembers(Infragistics.Models.Data.DataType type, Infragistics.Models.Data.DataCollection<Infragistics.Models.Data.DataMember> collection)
        {
            collection.Capacity = 1;
            collection.Add(VideoUrlProperty);
        }
        #endregion // Static Methods

        #region Public Methods

        /// <inheritdoc />
        public override Infragistics.Models.Data.DataType GetDataType()
        {
            return DataTypeInstance;
        }
        #endregion // Public Methods

        #region Protected Methods

        /// <inheritdoc />
        protected override void WriteValues(Infragistics.Models.Data.Serialization.IDataPropertyWriter writer)
        {
            writer.WriteString(VideoUrlProperty, _videoUrl);
            base.WriteValues(writer);
        }

        /// <inheritdoc />
        protected override object GetValue(Infragistics.Models.Data.DataProperty prop, bool createDefaultInstance)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)VideoUrlProperty) return VideoUrl; break;
            }
            return base.GetValue(prop, createDefaultInstance);
        }

        /// <inheritdoc />
        protected override void SetValue(Infragistics.Models.Data.DataProperty prop, object value)
        {
            switch (prop.Name.Length)
            {
                case 8:
                    if ((object)prop == (object)VideoUrlProperty) { VideoUrl = (string)value; return; } break;
            }
            base.SetValue(prop, value);
        }
        #endregion

        #region Private Methods

        private void Initialize()
        {
            this.VideoUrl = string.Empty;
        }
        #endregion

        #endregion // Methods
    }
}
